/*
 * Runs the salary export end to end and checks each step separately: the whole program on its
 * sample data, ToTxt on a hand-built table, GenTxtString on a list, and CompressFile on loose
 * files. Zip contents are read back through ReadZip, and ReadSlips cuts each line down to employee
 * number and amount so the expected splits stay short to compare.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace ConsoleApplication3
{
    /// <summary>
    /// All tests share the working folder, where the fixed F:\Txt\ paths land off Windows, so they
    /// stay in one class and run one at a time.
    /// </summary>
    public class TxtTests
    {
        [Fact]
        public void ProgramZipsTheSampleIntoSixFiles()
        {
            // The loose files sit in F:\Txt\ on Windows, and in the working folder elsewhere.
            string folder = Path.GetDirectoryName(Path.GetFullPath("F:\\Txt\\x"));
            string[] looseBefore = Directory.GetFiles(folder, "*.txt");

            // Main is run through the assembly's entry point with an empty argument array, so the
            // export uses the program's own sample data.
            typeof(Txt).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });

            Assert.Equal(new Dictionary<string, string>
            {
                { "导出Txt测试(1).txt", "1000:50000.00 1000:50000.00" },
                { "导出Txt测试(2).txt", "1000:10000.00 1001:50000.00" },
                { "导出Txt测试(3).txt", "1001:50000.00 1001:5000.00" },
                { "导出Txt测试(4).txt", "1002:50000.00 1002:40000.00 1003:6000" },
                { "导出Txt测试(5).txt", "1004:50000.00 1004:40000.00" },
                { "导出Txt测试(6).txt", "1005:24000 1006:30000 1007:3000 1008:5000" }
            }, ReadSlips("F:\\Txt\\导出Txt测试.zip"));
            // The loose .txt files written for the zip must be gone afterwards, so the folder's
            // list of them matches the one taken before the run.
            Assert.Equal(looseBefore, Directory.GetFiles(folder, "*.txt"));
        }

        [Fact]
        public void ToTxtSplitsWholeMultiplesAndSkipsAnEmptyTable()
        {
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add();
            dt.Columns.AddRange(new[] { "EmpNo", "EmpName", "Dept", "Post", "Salary", "Bank", "BankNo" }.Select(name => new DataColumn(name)).ToArray());
            Txt.ToTxt(ds, "空表");
            // A table with columns but no rows still gives a zip, only with no entries.
            Assert.Empty(ReadZip("F:\\Txt\\空表.zip"));

            dt.Rows.Add("1", "甲", "", "", 100000, "", "");
            dt.Rows.Add("2", "乙", "", "", 150000, "", "");
            // Salaries of 100000 and 150000 become two and three slips of 50000.00, with no zero
            // remainder slip, spread over three files.
            Txt.ToTxt(ds, "整数倍");

            Assert.Equal(new Dictionary<string, string>
            {
                { "整数倍(1).txt", "1:50000.00 1:50000.00" },
                { "整数倍(2).txt", "2:50000.00 2:50000.00" },
                { "整数倍(3).txt", "2:50000.00" }
            }, ReadSlips("F:\\Txt\\整数倍.zip"));
        }

        [Fact]
        public void GenTxtStringWritesOneNumberedLineASlip()
        {
            List<Salary> list = new List<Salary>
            {
                new Salary { EmpNo = "1000", EmpName = "刘德华", Dept = "办公室", Post = "总经理", FactSalary = 50000.00M, Bank = "交通银行", BankNo = "55784756584762" },
                new Salary { EmpNo = "1003", EmpName = "谢霆锋", Dept = "财务", Post = "出纳", FactSalary = 6000, Bank = "工商银行", BankNo = "59583457547336" }
            };

            // Each line starts with its 1-based position and ends with a trailing comma and a
            // newline, so field 5 holds the amount as the decimal prints it.
            Assert.Equal("1,1000,刘德华,办公室,总经理,50000.00,交通银行,55784756584762," + Environment.NewLine
                + "2,1003,谢霆锋,财务,出纳,6000,工商银行,59583457547336," + Environment.NewLine, Txt.GenTxtString(list));
            Assert.Equal("", Txt.GenTxtString(new List<Salary>()));
        }

        [Fact]
        public void CompressFileNamesEntriesByPositionAndDeletesTheFiles()
        {
            File.WriteAllText("x1.tmp", "一");
            File.WriteAllText("x3.tmp", "三");

            // The missing file gets no entry but still takes position 2, which is why the third
            // path is named x(3).
            Txt.CompressFile("x.zip", "x", new List<string> { "x1.tmp", "missing.tmp", "x3.tmp" });

            Assert.Equal(new Dictionary<string, string> { { "x(1).txt", "一" }, { "x(3).txt", "三" } }, ReadZip("x.zip"));
            Assert.False(File.Exists("x1.tmp") || File.Exists("x3.tmp"));
        }

        /// <summary>
        /// Each entry's name and text.
        /// </summary>
        private static Dictionary<string, string> ReadZip(string path)
        {
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                return zip.Entries.ToDictionary(e => e.Name, e => new StreamReader(e.Open()).ReadToEnd());
            }
        }

        /// <summary>
        /// Each entry's name and its slips, as employee number and amount.
        /// </summary>
        private static Dictionary<string, string> ReadSlips(string path)
        {
            // Fields 1 and 5 are the employee number and amount in the line layout GenTxtString
            // writes.
            return ReadZip(path).ToDictionary(e => e.Key, e => string.Join(" ",
                e.Value.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split(',')[1] + ":" + line.Split(',')[5])));
        }
    }
}
