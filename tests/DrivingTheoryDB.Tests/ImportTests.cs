/*
 * Checks Form1's load-time import end to end. The test writes a src.txt of question records into
 * the startup folder and empties the questions table in db.sdf there. It then fires Form1's Load
 * event and reads the table back in insertion order to compare the rows against the expected ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

namespace DrivingTheoryDB.Tests {
    public class ImportTests {

        /// <summary>
        /// Exposes the protected OnLoad so the test can fire Load without showing the form.
        /// </summary>
        class LoadedForm : Form1 {
            public void RaiseLoad() {
                OnLoad(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The corr argument brings its own trailing comma, so passing an empty string leaves that
        /// record with no corr array.
        /// </summary>
        static string Question(string resp, string corr, string text) {
            return "q[0]=new Question(resp=new Array(" + resp + ")," + corr + "0,1,\"" + text + "\",\"x\");\n";
        }

        [Fact]
        public void LoadImportsEachGoodQuestionAndSkipsOneWithoutCorr() {
            string dir = Application.StartupPath;
            // The fourth corr slot holds the "1", and the test expects it back as correct value 4.
            string speed = Question("\"30 mph\",\"40 mph\",\"50 mph\",\"60 mph\",\"70 mph\",\"\"", "corr=new Array(\"0\",\"0\",\"0\",\"1\",\"0\"),", "Speed limit?");
            // The speed record is written twice and both copies are expected as rows, while the
            // record without corr is expected to be skipped.
            File.WriteAllText(Path.Combine(dir, "src.txt"), speed + speed
                + Question("\"a\",\"b\",\"c\",\"d\",\"e\",\"\"", "", "No corr?")
                + Question("\"Stop\",\"Go\",\"Wait\",\"Turn\",\"Hoot\",\"\"", "corr=new Array(\"1\",\"0\",\"0\",\"0\",\"0\"),", "Red light?"));

            using (var con = new SqliteConnection("Data Source=" + Path.Combine(dir, "db.sdf"))) {
                con.Open();
                // Clearing the table first means every row read afterwards comes from this load.
                new SqliteCommand("DELETE FROM questions", con).ExecuteNonQuery();

                using (var form = new LoadedForm()) {
                    form.RaiseLoad();
                }

                var rows = new List<string>();
                // Ordering by rowid keeps the import order, and a null qid joins as empty text, so
                // each expected row starts with the separator.
                using (var reader = new SqliteCommand("SELECT qid, question, option1, option2, option3, option4, option5, correct, category FROM questions ORDER BY rowid", con).ExecuteReader()) {
                    while (reader.Read()) {
                        var fields = new object[reader.FieldCount];
                        reader.GetValues(fields);
                        rows.Add(string.Join("|", fields));
                    }
                }

                Assert.Equal(new[] {
                    "|Speed limit?|30 mph|40 mph|50 mph|60 mph|70 mph|4|Stopping Distances & Speed Limits Test",
                    "|Speed limit?|30 mph|40 mph|50 mph|60 mph|70 mph|4|Stopping Distances & Speed Limits Test",
                    "|Red light?|Stop|Go|Wait|Turn|Hoot|1|Stopping Distances & Speed Limits Test",
                }, rows);
            }
        }
    }
}
