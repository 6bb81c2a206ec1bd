/*
 * Reads src.txt from the startup folder when the form loads and cuts it into one segment per
 * "resp=new Array" occurrence with GetSubStrings. Each segment is sliced by string positions into
 * up to five options, a correct-answer number and a question text. Each result is inserted as one
 * row of the questions table in the SQL Server Compact file db.sdf, under a fixed category. Any
 * exception while parsing or inserting one segment is caught, and that segment is skipped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace DrivingTheoryDB {
    public partial class Form1 : Form {

        string conString = "";

        public Form1() {
            // Set before any insert runs; every connection in Form1_Load uses this path.
            conString = "Data Source=" + Application.StartupPath + "\\db.sdf";
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e) {
            string input = File.ReadAllText(Application.StartupPath + "/src.txt");

            List<string> collect = GetSubStrings(input, "resp=new Array", ");");

            foreach (var item in collect) {
                try {
                    string option1 = "";
                    string option2 = "";
                    string option3 = "";
                    string option4 = "";
                    string option5 = "";
                    string xtra = "";
                    // Prefixing "::" and taking [1] after splitting on it returns the segment, or
                    // only its text before its first "::" if it contains one.
                    string hstring = "::" + item;

                    hstring = Regex.Split(hstring, "::")[1];

                    // Everything from the first ")" at index 1 or later is cut; with no ")",
                    // IndexOf gives -1, Remove throws and the catch skips the segment.
                    int start = hstring.IndexOf(")", 1);
                    hstring = hstring.Remove(start, Convert.ToInt32(hstring.Length) - start);
                    // Drops the first two characters, then turns quote-comma-quote separators into
                    // plain commas.
                    hstring = hstring.Remove(0, 2);
                    hstring = hstring.Replace("\",\"", ",");

                    var options = hstring.Split(',');

                    // Values past the sixth are ignored; with fewer than five, the remaining
                    // options stay empty.
                    foreach (var o in options.Select((value, position) => new { value, index = position })) {

                        if (o.index == 0) {
                            option1 = o.value;
                        } 
                        if (o.index == 1) {
                            option2 = o.value;
                        }
                        if (o.index == 2) {
                            option3 = o.value;
                        }
                        if (o.index == 3) {
                            option4 = o.value;
                        }
                        if (o.index == 4) {
                            option5 = o.value;
                        }
                        if (o.index == 5) {
                            xtra = o.value;
                        }
                    }


                    //correct response
                    hstring = "::" + item;
                    // Flags come from the text after the first "corr=new Array" in the segment; if
                    // it is absent, [1] throws and the segment is skipped.
                    hstring = Regex.Split(hstring, "corr=new Array")[1];

                    start = hstring.IndexOf(")", 1);
                    hstring = hstring.Remove(start, Convert.ToInt32(hstring.Length) - start);
                    hstring = hstring.Remove(0, 2);
                    hstring = hstring.Replace("\",\"", ",");
                    // Same slicing as for the options, plus removal of the final character.
                    hstring = hstring.Remove(hstring.Length - 1);

                    var vals = hstring.Split(',');

                    // Ends as the 1-based position of the last flag equal to "1": flags
                    // "0","1","0" give 2; with no "1" it stays 0.
                    int crsp = 0;
                    foreach (var o in vals.Select((value, position) => new { value, index = position })) {
                        if (vals[o.index] == "1") {
                            crsp = o.index + 1;
                        }
                    }


                    //question text

                    hstring = "::" + item;
                    // Question text follows the first "0," anywhere in the segment, is cut before
                    // the first quote-comma at index 1 or later, then loses its first three
                    // characters.
                    hstring = Regex.Split(hstring, "0,")[1];

                    start = hstring.IndexOf("\",", 1);
                    hstring = hstring.Remove(start, Convert.ToInt32(hstring.Length) - start);
                    hstring = hstring.Remove(0, 3);
                    hstring = hstring.Replace("\",\"", ",");

                    string question = hstring;

                    string cat = "Stopping Distances & Speed Limits Test";

                    SqlCeConnection scon = new SqlCeConnection(conString);
                    // qid gets an empty string literal; every other column is bound as a
                    // parameter.
                    String s = "INSERT questions([qid], [question], [option1], [option2], [option3], [option4], [option5], [correct], [category]) VALUES('', @question, @option1, @option2, @option3, @option4, @option5, @correct, @category)";
                    SqlCeCommand scmd = new SqlCeCommand(s, scon);
                    scmd.Parameters.AddWithValue("@question", question);
                    scmd.Parameters.AddWithValue("@option1", option1);
                    scmd.Parameters.AddWithValue("@option2", option2);
                    scmd.Parameters.AddWithValue("@option3", option3);
                    scmd.Parameters.AddWithValue("@option4", option4);
                    scmd.Parameters.AddWithValue("@option5", option5);
                    scmd.Parameters.AddWithValue("@correct", crsp);
                    scmd.Parameters.AddWithValue("@category", cat);
                    // One connection per segment, closed in finally even when the insert throws.
                    scon.Open();
                    try {
                        scmd.ExecuteNonQuery();
                    } finally {
                        scon.Close();
                    }
                } catch {
                }
            }
        }



        List<string> GetSubStrings(string input, string st, string en) {
            List<string> vals = new List<string>();

            // The loop count comes from occurrences of the literal "resp=new Array", not from st,
            // whatever st is passed.
            int max = new Regex("resp=new Array").Matches(input).Count;

            for (int i = 0; i < max; i++) {
                string hstring = input;

                // st is treated as a regex pattern; if no match remains, [1] throws, and since
                // Form1_Load calls this outside its try, the exception leaves the Load handler.
                hstring = Regex.Split(hstring, st)[1];

                // The search starts at index 1, so an en at the very start of the remainder is
                // passed over; with no en, Remove throws.
                int start = hstring.IndexOf(en, 1);

                hstring = hstring.Remove(start, Convert.ToInt32(hstring.Length) - start);

                vals.Add(hstring);

                // Removing only the matched segment from input makes the next Split(...)[1] land on
                // the following occurrence, an identical duplicate included.
                input = input.Remove(input.IndexOf(st + hstring + en, StringComparison.Ordinal), st.Length + hstring.Length + en.Length);

            }

        // Segments come back in file order, without the st and en text around them.
        return vals;
        }


    }
}
