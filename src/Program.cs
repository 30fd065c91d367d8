/*
 * Builds an in-memory table of nine employee salary rows and passes it to Txt.ToTxt inside a
 * DataSet. Txt.ToTxt splits the salaries into slips, writes them to text files and zips them under
 * the name given here. The column names created here are the ones Txt.ToTxt reads by name, so
 * renaming one on only one side breaks the export.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ICSharpCode.SharpZipLib.Zip;

namespace ConsoleApplication3
{
    class Program
    {
        static void Main(string[] args)
        {
            //构建数据源
            DataSet ds = new System.Data.DataSet();
            // The columns are created without a type, so each one defaults to string and the
            // numeric Salary values are stored as text. Txt.ToTxt turns them back into decimals
            // with Convert.ToDecimal.
            DataTable dt = new DataTable();

            //创建列
            DataColumn[] dc = new DataColumn[]
            {
                new DataColumn("EmpNo"),
                new DataColumn("EmpName"),
                new DataColumn("Dept"),
                new DataColumn("Post"),
                new DataColumn("Salary"),
                new DataColumn("Bank"),
                new DataColumn("BankNo")
            };

            //添加列
            dt.Columns.AddRange(dc);

            //创建行
            DataRow dr1 = dt.NewRow();
            dr1["EmpNo"] = "1000";
            dr1["EmpName"] = "刘德华";
            dr1["Dept"] = "办公室";
            dr1["Post"] = "总经理";
            dr1["Salary"] = 110000;
            dr1["Bank"] = "交通银行";
            dr1["BankNo"] = "55784756584762";

            DataRow dr2 = dt.NewRow();
            dr2["EmpNo"] = "1001";
            dr2["EmpName"] = "周星驰";
            dr2["Dept"] = "办公室";
            dr2["Post"] = "副总";
            dr2["Salary"] = 105000;
            dr2["Bank"] = "建设银行";
            dr2["BankNo"] = "58476594865764";

            DataRow dr3 = dt.NewRow();
            dr3["EmpNo"] = "1002";
            dr3["EmpName"] = "王力宏";
            dr3["Dept"] = "财务";
            dr3["Post"] = "经理";
            dr3["Salary"] = 90000;
            dr3["Bank"] = "农业银行";
            dr3["BankNo"] = "95486437546534";

            DataRow dr4 = dt.NewRow();
            dr4["EmpNo"] = "1003";
            dr4["EmpName"] = "谢霆锋";
            dr4["Dept"] = "财务";
            dr4["Post"] = "出纳";
            dr4["Salary"] = 6000;
            dr4["Bank"] = "工商银行";
            dr4["BankNo"] = "59583457547336";

            DataRow dr5 = dt.NewRow();
            dr5["EmpNo"] = "1004";
            dr5["EmpName"] = "吴彦祖";
            dr5["Dept"] = "财务";
            dr5["Post"] = "软件部";
            dr5["Salary"] = 90000;
            dr5["Bank"] = "建设银行";
            dr5["BankNo"] = "59445473365484";

            DataRow dr6 = dt.NewRow();
            dr6["EmpNo"] = "1005";
            dr6["EmpName"] = "林志颖";
            dr6["Dept"] = "软件部";
            dr6["Post"] = "工程师";
            dr6["Salary"] = 24000;
            dr6["Bank"] = "中国银行";
            dr6["BankNo"] = "95584744956852";

            DataRow dr7 = dt.NewRow();
            dr7["EmpNo"] = "1006";
            dr7["EmpName"] = "何润东";
            dr7["Dept"] = "软件部";
            dr7["Post"] = "工程师";
            dr7["Salary"] = 30000;
            dr7["Bank"] = "农业银行";
            dr7["BankNo"] = "95483574775483";

            DataRow dr8 = dt.NewRow();
            dr8["EmpNo"] = "1007";
            dr8["EmpName"] = "古天乐";
            dr8["Dept"] = "软件部";
            dr8["Post"] = "实习生";
            dr8["Salary"] = 3000;
            dr8["Bank"] = "农业银行";
            dr8["BankNo"] = "95483474454499";

            DataRow dr9 = dt.NewRow();
            dr9["EmpNo"] = "1008";
            dr9["EmpName"] = "郑伊健";
            dr9["Dept"] = "软件部";
            dr9["Post"] = "实习生";
            dr9["Salary"] = 5000;
            dr9["Bank"] = "农业银行";
            dr9["BankNo"] = "43945748374934";

            // Txt.ToTxt batches the rows in the order they are added here, so reordering them
            // changes which slips share a file.
            dt.Rows.Add(dr1);
            dt.Rows.Add(dr2);
            dt.Rows.Add(dr3);
            dt.Rows.Add(dr4);
            dt.Rows.Add(dr5);
            dt.Rows.Add(dr6);
            dt.Rows.Add(dr7);
            dt.Rows.Add(dr8);
            dt.Rows.Add(dr9);

            ds.Tables.Add(dt);
            // Traced through Txt.ToTxt, these rows give six files: 50000+50000, 10000+50000,
            // 50000+5000, 50000+40000+6000, 50000+40000, and 24000+30000+3000+5000. They are
            // zipped as 导出Txt测试(1).txt to (6).txt in 导出Txt测试.zip.
            Txt.ToTxt(ds, "导出Txt测试");
            // This line is reached only if the export throws nothing, because any exception ends
            // the program before it.
            Console.WriteLine("导出成功");
        }
    }
}
