/*
 * Implements a trial counter and registration check kept in the registry under
 * LocalMachine\SOFTWARE, in a nested subkey whose VXD key holds a run counter and a timestamp. Cos
 * is the main check: it creates or reads a per-machine number, derives the static code from it,
 * loads the timestamp into date and then bumps the counter or reports expiry. ok marks the machine
 * as registered by writing the value 998877 to the counter and storing the password, which Cos
 * then loads into Password. distancemonth reports the days since the stored timestamp. Every
 * registry path is opened with CreateSubKey, so each call needs write access to LocalMachine.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AirCalc
{
    public class swcontrol
    {
        public swcontrol()
        {
        }
        /// <summary>
        /// Set by Cos to 999999 minus the stored machine number, so a stored 123456 gives 876543.
        /// </summary>
        public static int code;
        /// <summary>
        /// Filled by Cos only when the counter holds the registered marker written by ok.
        /// </summary>
        public static long Password;
        /// <summary>
        /// Set by Cos from the stored timestamp, or to 1 January 2000 when it is missing or cannot
        /// be parsed.
        /// </summary>
        public static DateTime date;
        public bool IsValidLicense()
        {
            return true;
        }

        public bool IsValidLicense1()
        {
            return false;
        }

        public bool IsValidLicense2()
        {
            return false;
        }
        public bool  Test()
        {
            int test1 = 10;
            int test2 = 20;
            int test3 = test1 + test2;
            return (test3 != 30 || true);

        }
        /// <summary>
        /// Writing 998877 to the counter is what makes later Cos calls return true with an empty
        /// retstring.
        /// </summary>
        public void ok(long password)
        {
             
                RegistryKey mk = Registry.LocalMachine;
                RegistryKey sk1 = mk.CreateSubKey("SOFTWARE");
                RegistryKey sk2 = sk1.CreateSubKey("Adobe");
                RegistryKey sk3 = sk2.CreateSubKey("W23C");
                RegistryKey sk4 = sk3.CreateSubKey("VXD");
                sk4.SetValue("data", 998877);
                sk4.SetValue("stamp", DateTime.Now);
                RegistryKey sk5 = sk3.CreateSubKey("Services");
                sk5.SetValue("run", password);
            
        }
        /// <summary>
        /// DateTime values go into the registry as strings, so the timestamp is parsed back with
        /// DateTime.Parse; a missing or unparsable value counts as 181 days.
        /// </summary>
        public static int distancemonth()
        {
            RegistryKey mk = Registry.LocalMachine;
            RegistryKey sk1 = mk.CreateSubKey("SOFTWARE");
            RegistryKey sk2 = sk1.CreateSubKey("Adobe");
            RegistryKey sk3 = sk2.CreateSubKey("W23C");
            RegistryKey sk4 = sk3.CreateSubKey("VXD");
            RegistryKey sk5 = sk3.CreateSubKey("Services");
            try
            {
                DateTime data_date = DateTime.Parse((string)sk4.GetValue("stamp"));
                TimeSpan distance = DateTime.Now.Subtract(data_date);
                return distance.Days;

            }
            catch
            {
                return 181;
            }
        }
        public string Calc(int key)
        {
            
            key = 0;
            string ks = key.ToString().PadLeft(6, '0');
            string out_string = "";
            Random myrand = new Random((int)(DateTime.Now.Ticks));
            // The loop starts at index 1, so five of the six padded digits become two-character
            // pairs, each prepended so the pairs come out in reverse order.
            for (int i = 1; i < ks.Length; i++)
            {
                int digit = Convert.ToInt32(ks.Substring(i, 1));
                int x = myrand.Next(5);
                int y = 0;
                int j;
                if (digit == 0)
                {
                    x = 0;
                    y = 0;
                    out_string = x.ToString() + y.ToString() + out_string;
                    continue;
                }
                // Finds the smallest j with 9 - (x + j) % 9 equal to the digit; for x = 2 and
                // digit 7 this is j = 0, giving the pair 20.
                for (j = 0; j <= 9; j++)
                {
                    if ((9 - (x + j) % 9) == digit)
                    {
                        break;
                    }
                }
                y = j;
                out_string = x.ToString() + y.ToString() + out_string;
            }
            return out_string;
        }
        /// <summary>
        /// Returns true with TR while the trial is running, false with EN once the counter reaches
        /// total, and true with an empty string when registered; count receives the counter value.
        /// </summary>
        public  bool Cos(ref string retstring, ref int count, ref int total)
        {

            retstring = "TR";
            total = 5;
            RegistryKey mk = Registry.LocalMachine;
            RegistryKey sk1 = mk.CreateSubKey("SOFTWARE");
            RegistryKey sk2 = sk1.CreateSubKey("Adobe");
            RegistryKey sk3 = sk2.CreateSubKey("W23C");
            RegistryKey sk4 = sk3.CreateSubKey("VXD");

            RegistryKey sk6 = sk3.CreateSubKey("SYSTEM");
            RegistryKey sk7 = sk3.CreateSubKey("Services");
            int Dbsh = 0;

            try
            {
                // A missing value converts to 0, which sends control into the branch that creates
                // the number.
                Dbsh = Convert.ToInt32(sk6.GetValue("dll"));

                if (Dbsh == 0)
                {
                    DateTime now = DateTime.Now;
                    Random myrand = new Random((int)now.Ticks);
                    Dbsh = myrand.Next(999999);

                    // Replacing 0 with 3 and 9 with 7 keeps every stored digit between 1 and 8.
                    string ss = Dbsh.ToString().PadLeft(6, '0').Replace('0', '3');
                    ss = ss.ToString().Replace('9', '7');
                    Dbsh = Convert.ToInt32(ss);
                    sk6.SetValue("dll", Dbsh);
                }
                swcontrol.code = 999999 - Dbsh;
            }
            catch
            {
                Random myrand = new Random((int)(DateTime.Now.Ticks));
                Dbsh = myrand.Next(999999);
                string ss = Dbsh.ToString().PadLeft(6, '0').Replace('0', '3');
                ss = ss.ToString().Replace('9', '7');
                Dbsh = Convert.ToInt32(ss);
                sk6.SetValue("dll", Dbsh);
                swcontrol.code = 999999 - Dbsh;
            }

            try
            {
                swcontrol.date = DateTime.Parse((string)sk4.GetValue("stamp"));
            }
            catch
            {
                swcontrol.date = new DateTime(2000, 1, 1, 1, 1, 1);
            }

            object data;
            try
            {
                // Unboxing a missing value throws, so a first run lands in the catch, which starts
                // the counter at 1 and stamps the time.
                data = (int)sk4.GetValue("data");
            }
            catch
            {
                sk4.SetValue("data", 1);
                sk4.SetValue("stamp", DateTime.Now);
                count = 1;
                return true;
            }

            try
            {
                if (data == null)
                {

                    sk4.SetValue("data", 1);
                    retstring = "TR";
                    count = 1;
                    return true;
                }
                else
                {
                    int num = (int)data;

                    if (num == 998877)
                    {
                        swcontrol.Password = Convert.ToInt64(sk7.GetValue("run"));
                        retstring = "";
                        return true;
                    }


                    // With total at 5, a stored 5 or any non-positive value ends the trial and
                    // rewrites the counter as 5.
                    if (num <= 0 || num >= total)
                    {
                        sk4.SetValue("data", total);
                        count = total;
                        retstring = "EN";
                        return false;
                    }

                    if (num > 0 || num < total)
                    {
                        // A stored 3 becomes 4 and is written back, so the fifth call returns EN.
                        num++;
                        sk4.SetValue("data", num);
                        count = num;
                        retstring = "TR";
                        return true;

                    }

                    return false;

                }
            }
            catch
            {
                // Any other failure while reading the counter sets it to total, which makes the
                // next call report expiry.
                sk4.SetValue("data", total);
                count = total;
                retstring = "TR";
                return true;
            }

        }

    }
}
