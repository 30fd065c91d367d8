/*
 * Splits each employee's salary into payment slips of at most 50,000, packs the slips into batches
 * whose total stays at or below 100,000, and writes each batch to its own text file under F:\Txt.
 * It then zips those files into one archive and deletes them. ToTxt walks the rows of the first
 * table in order, keeping the pending slips in sList and their total in countMoney. When a new
 * amount would push that total past 100,000, it flushes sList through GenTxtString and
 * CreateTxtFile, which records each written path in pathList. CompressFile runs last and reads the
 * paths in that recorded order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;



namespace ConsoleApplication3
{
    public class Txt
    {
        //逻辑：每个文件最多10万，不够10万就存，大于10万就切割存

        /// <summary>
        /// 从DataSet中读取数据写入txt文本中。
        /// </summary>
        public static void ToTxt(DataSet ds,string fileName)
        {

            // Only the first table is read, and it must have the EmpNo, EmpName, Dept, Post,
            // Salary, Bank and BankNo columns, or the row indexers below throw.
            DataTable dt = ds.Tables[0];

            DataRowCollection drc = dt.Rows;

            // Running total of the slips in sList, that is, of the file being built. After each
            // flush it is reset to the amount that opens the next file, so it never exceeds
            // 100,000.
            decimal countMoney = 0;

            // Paths of the written text files in write order; CompressFile numbers the archive
            // entries by this order and deletes each file.
            List<string> pathList = new List<string>();

            // Slips waiting for the current file; the list is cleared after each flush.
            List<Salary> sList = new List<Salary>();

            //遍历所有行，每行的工资作为计算条件。
            for (int i = 0; i < drc.Count; i++ )
            {
                //读取第i行的工资
                decimal salary = Convert.ToDecimal(drc[i]["Salary"]);

                //票据金额
                decimal billMoney = 50000.00M;

                //生成票据金额是50000的整数倍，而且为了防止出现1万一张票据的情况，引入最小票单位
                int count = (int)(salary / billMoney);//防止出现1万

                //工资不超过10万：整笔计入总额，再切割成票据装入List集合。
                if (salary <= 100000)
                {
                    // A salary up to 100,000 is moved into a new file whole, so one employee's
                    // slips stay in one file. Example: a file at 24000 plus a salary of 90000 is
                    // 114000 > 100000, so the current file is written and the new one starts at 90000.
                    countMoney += salary;
                    //每次准备往sList里面装第一个工资的时候，都要为余下的工资做准备（相当于变换比较值）
                    if (countMoney > 100000)
                    {
                        // Writes the slips gathered before this salary, since the salary itself
                        // has not yet been added to sList.
                        CreateTxtFile(GenTxtString(sList), pathList);
                        countMoney = salary;
                        sList.Clear();
                    }
                    // count is the number of whole 50,000 slips, truncated by the int cast. A
                    // salary of 90000 gives 1 slip plus a 40,000 remainder, 100000 gives 2 slips
                    // and no remainder, and 6000 gives 0, which the else branch handles.
                    if (count>0)
                    {
                        for (int j = 0; j < count; j++)
                        {
                            sList.Add(new Salary
                            {
                                EmpNo = drc[i]["EmpNo"].ToString(),
                                EmpName = drc[i]["EmpName"].ToString(),
                                Dept = drc[i]["Dept"].ToString(),
                                Post = drc[i]["Post"].ToString(),
                                FactSalary = billMoney,
                                Bank = drc[i]["Bank"].ToString(),
                                BankNo = drc[i]["BankNo"].ToString()
                            });
                        }
                        // The remainder slip is added only when it is nonzero, so 100000 does not
                        // produce a slip of 0.
                        if (salary%billMoney!=0)//最小单位不值为0的时候添加（为了创造最低票单位）
                        {
                            sList.Add(new Salary
                            {
                                EmpNo = drc[i]["EmpNo"].ToString(),
                                EmpName = drc[i]["EmpName"].ToString(),
                                Dept = drc[i]["Dept"].ToString(),
                                Post = drc[i]["Post"].ToString(),
                                FactSalary = salary % billMoney,
                                Bank = drc[i]["Bank"].ToString(),
                                BankNo = drc[i]["BankNo"].ToString()
                            });
                        }
                    }else
                    {
                        // A salary below 50,000 becomes one slip for the full amount.
                        sList.Add(new Salary
                        {
                            EmpNo = drc[i]["EmpNo"].ToString(),
                            EmpName = drc[i]["EmpName"].ToString(),
                            Dept = drc[i]["Dept"].ToString(),
                            Post = drc[i]["Post"].ToString(),
                            FactSalary = salary,
                            Bank = drc[i]["Bank"].ToString(),
                            BankNo = drc[i]["BankNo"].ToString()
                        });
                    }                    
                }else//大于10万的工资
                {
                    //每张票据逐一累计，满10万就换文件
                    for (int j=0;j<count;j++)
                    {
                        // A salary above 100,000 cannot fit one file, so each 50,000 slip is
                        // counted on its own and may open a new file by itself.
                        countMoney += billMoney;
                        if (countMoney > 100000)
                        {
                            CreateTxtFile(GenTxtString(sList), pathList);
                            // The flush comes before this slip is added, so the new file starts
                            // with just this slip's 50,000.
                            countMoney = billMoney;
                            sList.Clear();
                        }
                        sList.Add(new Salary
                        {
                            EmpNo = drc[i]["EmpNo"].ToString(),
                            EmpName = drc[i]["EmpName"].ToString(),
                            Dept = drc[i]["Dept"].ToString(),
                            Post = drc[i]["Post"].ToString(),
                            FactSalary = billMoney,
                            Bank = drc[i]["Bank"].ToString(),
                            BankNo = drc[i]["BankNo"].ToString()
                        });
                    }

                    //将凑成50000票据的余下工资，作为添加到List集合里面。
                    if (salary%billMoney != 0)
                    {
                        // Example: 110000 into an empty file gives two 50,000 slips that fill it,
                        // and a 10,000 remainder that starts the next file.
                        countMoney += salary % billMoney;
                        if (countMoney > 100000)
                        {
                            CreateTxtFile(GenTxtString(sList), pathList);
                            // The remainder opens the new file alone, the same way a whole slip
                            // does above.
                            countMoney = salary % billMoney;
                            sList.Clear();
                        }
                        sList.Add(new Salary
                        {
                            EmpNo = drc[i]["EmpNo"].ToString(),
                            EmpName = drc[i]["EmpName"].ToString(),
                            Dept = drc[i]["Dept"].ToString(),
                            Post = drc[i]["Post"].ToString(),
                            FactSalary = salary % billMoney,
                            Bank = drc[i]["Bank"].ToString(),
                            BankNo = drc[i]["BankNo"].ToString()
                        });
                    }
                                       
                    
                }                
            }
            // Writes the last, partly filled batch. If sList is empty, the string is empty and
            // CreateTxtFile writes nothing. The archive below goes in the same F:\Txt folder, and
            // fileName is both its name and the prefix of every entry.
            if (countMoney <= 100000)
            {
                //创建txt文件（写入文件，将路径存入List集合）
                CreateTxtFile(GenTxtString(sList), pathList);
            }
            //将限定范围内的文件放入压缩（当txt装满10万票据的时候就会装进压缩包，然后删除原文件。）
            CompressFile("F:\\Txt\\" + fileName + ".zip", fileName, pathList);
            
        }

        /// <summary>
        /// 将集合参数保存到字符串。
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string GenTxtString(List<Salary> list)
        {
            // Builds one line per slip with a 1-based sequence number, then EmpNo, EmpName, Dept,
            // Post, FactSalary, Bank and BankNo. Each field is followed by a comma, so every line
            // ends with a comma before the line break, and numbering restarts at 1 in each file.
            StringBuilder strSb = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                strSb.Append(i + 1).Append(",");
                strSb.Append(list[i].EmpNo).Append(",");
                strSb.Append(list[i].EmpName).Append(",");
                strSb.Append(list[i].Dept).Append(",");
                strSb.Append(list[i].Post).Append(",");
                strSb.Append(list[i].FactSalary).Append(",");
                strSb.Append(list[i].Bank).Append(",");
                strSb.Append(list[i].BankNo).Append(",");
                strSb.AppendLine();
            }
            return strSb.ToString();
        }


        /// <summary>
        /// 将所有数据保存在txt文件，并将存储路径放进list集合
        /// </summary>
        /// <param name="str"></param>
        /// <param name="list"></param>
        private static void CreateTxtFile(string str ,List<string> list)
        {
            // An empty batch produces no file and adds no path, so CompressFile never receives it.
            if (str.Length==0)
            {
                return;
            }
            // A new GUID name keeps files from this run or earlier runs from overwriting each
            // other.
            string filePathName = Guid.NewGuid() + ".txt";

            string savePath = "F:\\Txt\\" + filePathName;
            list.Add(savePath);

            // F:\Txt must already exist, because File.CreateText creates or overwrites the file
            // but not the folder. The text is written as UTF-8.
            StreamWriter sw = File.CreateText(savePath);
            sw.Write(str);

            // Close flushes the buffered text to disk before CompressFile later reads the file.
            sw.Close();
        }


        /// <summary>
        /// 将文件压缩进压缩包，并删除原文件
        /// </summary>
        /// <param name="savePath"></param>
        /// <param name="txtName"></param>
        /// <param name="fileNames"></param>
        public static void CompressFile(string savePath, string txtName, List<string> fileNames)
        {
            // File.Create overwrites any existing archive with the same name.
            ZipOutputStream z = new ZipOutputStream(File.Create(savePath));
            // Sets the deflate level to 8 on the 0 to 9 scale.
            z.SetLevel(8);
            for (int i = 0; i < fileNames.Count; i++)
            {
                // A missing path is skipped here but still reaches File.Delete below, which does
                // nothing for a file that is not there.
                if (File.Exists(fileNames[i]))
                {
                    //创建流
                    FileStream fs = File.OpenRead(fileNames[i]);

                    //创建缓存数组，大小为文件长度
                    byte[] buffer = new byte[fs.Length];
                    //读取这个文件的内容到数组

                    //buffer数组开头位置，数组结束位置                    
                    int size = fs.Read(buffer, 0, buffer.Length);

                    // Entries are named from txtName and the list position, so with txtName
                    // "report" the third path becomes report(3).txt; the GUID names used on disk
                    // do not carry into the archive.
                    string entryName = txtName + "(" + (i + 1) + ").txt";
                    ZipEntry entry = new ZipEntry(entryName);
                    // PutNextEntry must come before the writes, since the bytes written after it
                    // belong to this entry until the next one starts.
                    z.PutNextEntry(entry);

                    //数组写入压缩流
                    z.Write(buffer, 0, size);
                    try
                    {
                        // A single Read may return fewer bytes than asked for, so the loop keeps
                        // reading until the whole file length has been copied.
                        while (size < fs.Length)
                        {
                            int sizeTemp = fs.Read(buffer, 0, buffer.Length);
                            z.Write(buffer, 0, sizeTemp);
                            size += sizeTemp;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // Releases the file handle so the text file can be deleted below.
                        fs.Close();
                    }                    
                }
                // Each text file is removed once its contents are in the archive.
                File.Delete(fileNames[i]);
            }            
            // Finish writes the archive's central directory, and Close then closes the underlying
            // file stream.
            z.Finish();
            z.Close();
        }
    } 
}
