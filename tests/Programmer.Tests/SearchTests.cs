/*
 * Drives the main form's search box the way a user would: pick a mode in listBox1, type into
 * textBox1, then press Enter. Each test then reads the brand, model, engine and ECU lists and the
 * history in listBox5. Brand-mode searches match every term along a single brand-model-unit path,
 * with years checked against a model's range. Part-number searches can narrow the lists only when
 * the user agrees in a dialog. The history holds at most ten entries, newest first, and is kept
 * across a restart through SaveSetting.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TestButton;
using Xunit;
using 防盗编程器;
using static Programmer.Tests.StartupTests;

namespace Programmer.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// These are listBox1 indexes: 0 searches by part number, 1 along the brand, model and unit
        /// names.
        /// </summary>
        private const int PartNumberMode = 0;
        private const int BrandMode = 1;

        public SearchTests()
        {
            Env.Reset();
        }

        private static void Search(MainForm form, int mode, string text)
        {
            Its.Get<ListBox>(form, "listBox1").SelectedIndex = mode;
            TextBox box = Its.Get<TextBox>(form, "textBox1");
            box.Text = text;
            // The Enter key is delivered by raising OnKeyDown on the box itself, so no real key
            // press or focus is needed.
            Its.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
        }

        private static string[] List(MainForm form, string name)
        {
            return Items(Its.Get<ListBox>(form, name));
        }

        private static string Selected(MainForm form, string name)
        {
            object item = Its.Get<ListBox>(form, name).SelectedItem;
            // Returns null when the list has no selection.
            return item == null ? null : item.ToString();
        }

        [Fact]
        public void BrandSearch_ListsTheMatchingPath_AndClearRestoresTheMenu()
        {
            Ui.WithMainForm(form =>
            {
                // The double space still separates three terms. 2010 falls inside Golf 2008-2012
                // and edc17 picks the EDC17C46 unit. The engine list still shows both of the
                // model's units, with the matching one selected.
                Search(form, BrandMode, "golf  2010 edc17");
                Assert.Equal(new[] { "VW" }, List(form, "BrandListBox"));
                Assert.Equal(new[] { "Golf 2008-2012" }, List(form, "modelListBox"));
                Assert.Equal(new[] { "Bosch MED17.5.20", "Bosch EDC17C46" }, List(form, "engineListBox"));
                Assert.Equal("Bosch EDC17C46", Selected(form, "engineListBox"));
                Assert.Equal(new[] { "DSG DQ200" }, List(form, "ecuListBox"));
                // The history keeps the text exactly as typed, double space included.
                Assert.Equal("golf  2010 edc17", List(form, "listBox5")[0]);

                // pictureBox6 clears the search box and brings back the full menu of 7 brands.
                Its.Click(Its.Get<PictureBox>(form, "pictureBox6"));
                Assert.Equal("", Its.Get<TextBox>(form, "textBox1").Text);
                Assert.Equal(7, List(form, "BrandListBox").Length);
            });
        }

        [Fact]
        public void PartNumberSearch_FiltersByTheUnitOnlyWhenTheUserAgrees()
        {
            Ui.WithMainForm(form =>
            {
                Its.Click(Its.Get<Label>(form, "label6"));
                Assert.True(Its.Get<ListBox>(form, "listBox1").Visible);
                var answer = DialogResult.No;
                // The lambda captures answer by reference, so reassigning it below changes how the
                // next dialog is answered.
                using (Ui.AnswerDialogs(dialog => dialog.DialogResult = answer))
                {
                    Search(form, PartNumberMode, "0261208393");
                    // When the user declines, label6 reads listBoshStr and the brand list stays
                    // unfiltered at 7 entries.
                    Assert.Equal(MainForm.listBoshStr, Its.Get<Label>(form, "label6").Text);
                    Assert.Equal(7, List(form, "BrandListBox").Length);

                    answer = DialogResult.Yes;
                    Search(form, PartNumberMode, "0261208393");
                    // When the user agrees, the part number narrows the lists to its unit's path.
                    Assert.Equal(new[] { "VW" }, List(form, "BrandListBox"));
                    Assert.Equal("Bosch EDC17C46", Selected(form, "engineListBox"));
                }
            });
        }

        [Fact]
        public void LanguageFontAndStyleChoices_ApplyAtOnce()
        {
            Ui.WithMainForm(form =>
            {
                Choose(Its.Get<ListBox>(form, "listBox2"), "英文");
                // Picking that language item switches the language index to 1, and the labels
                // change at once.
                Assert.Equal(1, MainForm.CGetLanIndex());
                Assert.Equal("Search", Its.Get<Label>(form, "label1").Text);

                // Index 4 of listBox3 gives a 14 pt font in the lists and the label text "14pt".
                Its.Get<ListBox>(form, "listBox3").SelectedIndex = 4;
                Assert.Equal(14f, Its.Get<ListBox>(form, "BrandListBox").Font.Size);
                Assert.Equal("14pt", Its.Get<Label>(form, "label8").Text);

                FuncRoundButton settingButton = Its.Get<FuncRoundButton>(form, "SettingButton");
                Its.Click(settingButton);
                Assert.True(Its.Get<ContextMenuStrip>(form, "styleMenu").Visible);
                Its.Get<ToolStripMenuItem>(form, "blueStyleItem").PerformClick();
                Assert.Equal(Color.FromArgb(33, 62, 112).ToArgb(), Its.Get<Panel>(form, "panel1").BackColor.ToArgb());
                // Once the blue style is applied, the button uses (72, 141, 255) while the mouse
                // is over it and (66, 121, 211) after it leaves.
                Its.Raise(settingButton, "OnMouseEnter", System.EventArgs.Empty);
                Assert.Equal(Color.FromArgb(72, 141, 255).ToArgb(), settingButton.Begin_bgcolor.ToArgb());
                Its.Raise(settingButton, "OnMouseLeave", System.EventArgs.Empty);
                Assert.Equal(Color.FromArgb(66, 121, 211).ToArgb(), settingButton.Begin_bgcolor.ToArgb());

            });
        }

        [Fact]
        public void SearchHistory_IsKeptAcrossARestart()
        {
            Ui.WithMainForm(form =>
            {
                Search(form, BrandMode, "passat");
                // SaveSetting is what stores the history, so the second form, started afresh,
                // lists "passat".
                MainForm.SaveSetting();
            });
            Ui.WithMainForm(form => Assert.Equal(new[] { "passat" }, List(form, "listBox5")));
        }

        [Fact]
        public void AllTermsMustMatchAlongOneBrandModelUnitPath()
        {
            Ui.WithMainForm(form =>
            {
                // edc17 and DQ200 are sibling units of one model: no single path holds both.
                Search(form, BrandMode, "golf edc17 dq200");
                Assert.Empty(List(form, "BrandListBox"));
                Assert.Empty(List(form, "engineListBox"));

                // Both terms lie on the Audi A4 2008-2015 path, so only that brand and model
                // remain.
                Search(form, BrandMode, "audi zf");
                Assert.Equal(new[] { "Audi" }, List(form, "BrandListBox"));
                Assert.Equal(new[] { "A4 2008-2015" }, List(form, "modelListBox"));

                // An empty search brings back all 7 brands.
                Search(form, BrandMode, "");
                Assert.Equal(7, List(form, "BrandListBox").Length);
            });
        }

        [Fact]
        public void TheYearMustLieInTheModelsRange()
        {
            Ui.WithMainForm(form =>
            {
                Search(form, BrandMode, "golf 2010 med17");
                Assert.Equal(new[] { "Golf 2008-2012" }, List(form, "modelListBox"));
                Assert.Equal("Bosch MED17.5.20", Selected(form, "engineListBox"));

                // 2030 lies outside every Golf model's year range, so nothing matches.
                Search(form, BrandMode, "golf 2030 med17");
                Assert.Empty(List(form, "BrandListBox"));
            });
        }

        [Fact]
        public void OnATie_TheFirstUnitMetStaysPreselected()
        {
            Ui.WithMainForm(form =>
            {
                // "dsg" matches units under two Golf models. The first model and its DSG DQ200
                // unit are the ones preselected.
                Search(form, BrandMode, "dsg");
                Assert.Equal(new[] { "Golf 2008-2012", "Golf 2013-2020" }, List(form, "modelListBox"));
                Assert.Equal("Golf 2008-2012", Selected(form, "modelListBox"));
                Assert.Equal("DSG DQ200", Selected(form, "ecuListBox"));
            });
        }

        [Fact]
        public void History_NewestFirst_RepeatsMoveUp_AtMostTen()
        {
            Ui.WithMainForm(form =>
            {
                string[] terms = { "vw", "audi", "bmw", "ford", "hyundai", "kia", "skoda", "golf", "passat", "focus", "transit" };
                foreach (string term in terms)
                {
                    Search(form, BrandMode, term);
                }
                // Eleven matching terms are followed by one search with no match. The expected
                // list is the last ten terms, newest first: "vw" has dropped off, and the failed
                // search was not recorded.
                Search(form, BrandMode, "no such unit");
                Assert.Equal(terms.Reverse().Take(10), List(form, "listBox5"));

                // Repeating "skoda" moves it to the top without a duplicate, and the list stays at
                // ten.
                Search(form, BrandMode, "skoda");
                string[] history = List(form, "listBox5");
                Assert.Equal(10, history.Length);
                Assert.Equal("skoda", history[0]);
                Assert.Equal(1, history.Count(h => h == "skoda"));
            });
        }
    }
}
