/*
 * Reads an XML event log into a DataSet, orders its "event" rows by date through a BindingSource,
 * and writes each row as one pipe-separated line to gource.log in the input file's folder,
 * redrawing a console spinner after each row.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;

namespace genlogforgourcefromcodeswarm
{
    class Program
    {
        static void Main(string[] args)
        {
            // With no argument, prints usage and waits for a key before exiting.
            if (args.Length < 1)
            {
                Console.WriteLine("use: " + 
                    new FileInfo(  Environment.GetCommandLineArgs()[0]).Name  +
                    " codeswarmlog.xml");
                Console.ReadKey();
                return;
            }

            DataSet ds = new DataSet();
            FileInfo file = new FileInfo(args[0] );
            // A missing file ends the program silently, without creating output.
            if (file.Exists)
            {
                ds.ReadXml(args[0]);
                BindingSource bsSource = new BindingSource();
                bsSource.DataSource = ds;
                bsSource.DataMember = "event";
                // This sort sets the order in which the loop below enumerates rows.
                bsSource.Sort = "date";
                int spinner_index=0;
                string[] spinner = { "\\", "|", "/", "—"};


                using (StreamWriter sw = new StreamWriter(Path.Combine(file.DirectoryName, "gource.log")))
                {
                    foreach (DataRowView drv in bsSource)
                    {
                        // Integer division drops the last three digits, so 1200000000123 becomes
                        // 1200000000; a non-numeric date makes long.Parse throw.
                        sw.WriteLine("{0}|{1}|{2}|{3}|", long.Parse(drv["date"].ToString()) / 1000 , drv["author"],
                            drv["action"], drv["filename"]);
                        Console.CursorTop = 1;
                        Console.CursorLeft = 1;
                        Console.Write(spinner[spinner_index]);
                        // Wraps to 0 after the last symbol, cycling indexes 0 to 3.
                        if (spinner_index >= spinner.Length - 1) spinner_index = 0; else spinner_index++;
                    }
                }
            }
        }
    }
}
