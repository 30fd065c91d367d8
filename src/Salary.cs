/*
 * Holds one payment slip: an employee's identifying and bank fields plus one amount, filled by
 * Txt.ToTxt and read back by Txt.GenTxtString.
 */
namespace ConsoleApplication3
{
    public class Salary
    {

        private string empNo;
        private string empName;
        private string dept;
        private string post;
        /// <summary>
        /// Holds this slip's amount, which Txt.ToTxt caps at 50,000, so it is only part of any
        /// salary above that.
        /// </summary>
        private decimal factSalary;
        private string bank;
        private string bankNo;

        public string EmpNo
        {
            get { return empNo; }
            set { empNo = value; }
        }

        public string EmpName
        {
            get { return empName; }
            set { empName = value; }
        }

        public string Dept
        {
            get { return dept; }
            set { dept = value; }
        }

        public string Post
        {
            get { return post; }
            set { post = value; }
        }

        public decimal FactSalary
        {
            get { return factSalary; }
            set { factSalary = value; }
        }

        public string Bank
        {
            get { return bank; }
            set { bank = value; }
        }

        public string BankNo
        {
            get { return bankNo; }
            set { bankNo = value; }
        }

    }
}
