/*
 * Drives the main window of the program: two colour themes, drop-down lists for language and font
 * size, a text search over the brand, model and control-unit tree, saving settings to an ini file,
 * a wait dialog on its own thread, and loading every localized UI string. The search in
 * pictureBox2_Click (also run by Enter in textBox1) fills brandStrList, modelStrList, findEcuList
 * and the best-match fields brandCur, modelCur and ecuCur, then calls InitBrand.
 * pictureBox2_DoubleClick clears that same state. The search mode is picked by comparing label6
 * with listBoshStr and listBrandStr, which SetLanText sets, so SetLanText must run before a
 * search. The static helpers (CGetLanIndex, SaveSetting, WaitForm, CWaitForm, closeWaiteForm) all
 * reach the instance through curDlg, so curDlg must be set before any of them is called. CWaitForm
 * stores the dialog's title, text and progress in curDlg fields, then starts a thread that runs
 * WaitForm, which reads those fields.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using System.IO;
using 防盗编程器.dos;
using System.Web;
using System.Management;

namespace 防盗编程器
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Applies colour set 1 or 2 to the gradients of the six buttons. It also keeps the hover
        /// colours in preLeaveColor, tailLeaveColor, preEnterColor and tailEnterColor, and the
        /// platform colours in PlatformColor1 and PlatformColor2. Any other index leaves all
        /// colours as they are and only repaints the lists. SaveSetting later writes "blue" when
        /// PlatformColor1 equals startColor1 and "green" otherwise, so set 1 is saved as blue.
        /// </summary>
        private void SetStyle(int index)
        {
            if (1 == index)
            {
                PlatformButton.Begin_bgcolor = MouseLeavePreColor1;
                PlatformButton.End_bgcolor = MouseLeaveTailColor1;
                DealDataButton.Begin_bgcolor = MouseLeavePreColor1;
                DealDataButton.End_bgcolor = MouseLeaveTailColor1;
                SettingButton.Begin_bgcolor = MouseLeavePreColor1;
                SettingButton.End_bgcolor = MouseLeaveTailColor1;
                button1.Begin_bgcolor = MouseLeavePreColor1;
                button1.End_bgcolor = MouseLeaveTailColor1;
                button2.Begin_bgcolor = MouseLeavePreColor1;
                button2.End_bgcolor = MouseLeaveTailColor1;
                button3.Begin_bgcolor = MouseLeavePreColor1;
                button3.End_bgcolor = MouseLeaveTailColor1;
                preLeaveColor = MouseLeavePreColor1;
                tailLeaveColor = MouseLeaveTailColor1;
                preEnterColor = MouseEnterPreColor1;
                tailEnterColor = MouseEnterTailColor1;
                PlatformColor1 = startColor1;
                PlatformColor2 = endColor1;
                SetButtonBkColor(PlatformColor1);
            }
            else if (2 == index)
            {
                PlatformButton.Begin_bgcolor = MouseLeavePreColor2;
                PlatformButton.End_bgcolor = MouseLeaveTailColor2;
                DealDataButton.Begin_bgcolor = MouseLeavePreColor2;
                DealDataButton.End_bgcolor = MouseLeaveTailColor2;
                SettingButton.Begin_bgcolor = MouseLeavePreColor2;
                SettingButton.End_bgcolor = MouseLeaveTailColor2;
                button1.Begin_bgcolor = MouseLeavePreColor2;
                button1.End_bgcolor = MouseLeaveTailColor2;
                button2.Begin_bgcolor = MouseLeavePreColor2;
                button2.End_bgcolor = MouseLeaveTailColor2;
                button3.Begin_bgcolor = MouseLeavePreColor2;
                button3.End_bgcolor = MouseLeaveTailColor2;
                preLeaveColor = MouseLeavePreColor2;
                tailLeaveColor = MouseLeaveTailColor2;
                preEnterColor = MouseEnterPreColor2;
                tailEnterColor = MouseEnterTailColor2;
                PlatformColor1 = startColor2;
                PlatformColor2 = endColor2;
                SetButtonBkColor(PlatformColor1);
            }
            // Runs for every index, so the four tree lists repaint and any drawing that reads the
            // colour fields picks up the change.
            BrandListBox.Invalidate();
            modelListBox.Invalidate();
            engineListBox.Invalidate();
            ecuListBox.Invalidate();
        }

        /// <summary>
        /// Toggles the language list. The lanIsVisible flag, not listBox2.Visible, decides the
        /// direction, so the two must only be changed together.
        /// </summary>
        private void pictureBox4_Click(object sender, EventArgs e)
        {
            if (lanIsVisible)
            {
                listBox2.Visible = false;
                lanIsVisible = false;
            }
            else
            {
                listBox2.Visible = true;
                lanIsVisible= true;
                // Focus goes to the list only when it opens, so the keyboard can pick a language
                // at once.
                listBox2.Focus();
            }
        }

        /// <summary>
        /// Toggles the font-size list (listBox3). It works the same way as the language toggle,
        /// with fontIsVisible as its flag.
        /// </summary>
        private void pictureBox5_Click(object sender, EventArgs e)
        {
            if (fontIsVisible)
            {
                listBox3.Visible = false;
                fontIsVisible = false;
            }
            else
            {
                listBox3.Visible= true;
                fontIsVisible = true;
                listBox3.Focus();
            }
        }

        public int GetLanIndex()
        {
            return lanIndex; 
        }

        /// <summary>
        /// Static form of GetLanIndex for code that has no form reference. It reads the index
        /// through curDlg, which must already be set.
        /// </summary>
        public static int CGetLanIndex()
        {
            return MainForm.curDlg.GetLanIndex();
        }

        /// <summary>
        /// Returns a similarity from 0 to 1: one minus the Levenshtein edit distance divided by the
        /// longer length. Either string being null or empty gives 0. The comparison is
        /// case-sensitive, so callers lower-case both strings first. Example: "me7" against "me7.5"
        /// needs 2 insertions; with a longer length of 5 the result is 1 - 2/5 = 0.6.
        /// </summary>
        private float GetRetSimilarity(string pre, string tail)
        {
            if (String.IsNullOrEmpty(pre))
            {
                return 0;
            }
            if (String.IsNullOrEmpty(tail))
            {
                return 0;
            }
            int lenpre = pre.Length;
            int lentail = tail.Length;
            int maxlen = lenpre;
            if (lentail > lenpre)
            {
                maxlen = lentail;
            }
            // Cell [i,j] holds the edit distance between the first i characters of pre and the
            // first j characters of tail. The table therefore has (lenpre+1)*(lentail+1) entries.
            int[,] pretail = new int[lenpre + 1, lentail + 1];
            // Step 1
            for (var i = 0; i <= lenpre; i++)
            {
                // Turning i characters into the empty string takes i deletions. This fills the
                // first column.
                pretail[i, 0] = i;
            }
            for (var j = 0; j <= lentail; j++)
            {
                // Turning the empty string into j characters takes j insertions. This fills the
                // first row.
                pretail[0, j] = j;
            }
            int temp = 0;
            // Step 2
            for (var i = 1; i <= lenpre; i++)
            {
                for (var j = 1; j <= lentail; j++)
                {
                    // Step 3
                    if (pre[i - 1] == tail[j - 1])
                    {
                        // Equal characters carry over the diagonal cost with nothing added.
                        temp = 0;
                    }
                    else
                    {
                        // Different characters cost one substitution on the diagonal.
                        temp = 1;
                    }
                    // Takes the cheapest of three moves: match or substitute (diagonal), insert
                    // (left cell + 1), or delete (upper cell + 1).
                    pretail[i, j] = Math.Min(pretail[i - 1, j - 1] + temp, Math.Min(pretail[i, j - 1] + 1, pretail[i - 1, j] + 1));
                }
            }
            int retnum = pretail[lenpre, lentail];
            // The cast to float comes before the division. Integer division would give only 0 or 1
            // here, e.g. 2/5 would become 0.
            float ret = 1 - (float)retnum / maxlen;
            return ret;
        }


        /// <summary>
        /// Runs a search from textBox1. In Bosch-number mode it first asks ImmoProgClass for a unit
        /// name and, if the user accepts it, searches the tree with that name. In brand mode it
        /// searches with the typed words. A control unit matches when every search term occurs,
        /// ignoring case, in its brand, its model (or the model's year range) or its own name. The
        /// unit whose name is most similar to the terms found in it becomes
        /// brandCur/modelCur/ecuCur.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            // All results of the last search are dropped first, so a search that finds nothing
            // leaves empty lists and no best match.
            listBox5.Visible = false;

            this.brandStrList.Clear();
            this.modelStrList.Clear();
            this.engineStrList.Clear();
            this.ECUStr = "";
            this.filterNum = 0;
            this.findEcuList.Clear();

            this.brandCur = "";
            this.modelCur = "";
            this.engineCur = "";
            this.ecuCur = "";
            // retCur is the best similarity seen so far. It starts at 0, so a unit whose own name
            // matched no term is never chosen as best match.
            float retCur = 0;
            bool isSearchRes = false;
            // label6 shows the current search mode. It is equal to listBoshStr only when the
            // Bosch-number mode was picked.
            if (MainForm.listBoshStr == label6.Text)
            {
                if (log4netTest.LogHelper.IsDebugEnabled())
                    log4netTest.LogHelper.LogDebug("search " + MainForm.listBoshStr);
                string tl = textBox1.Text;
                System.Text.StringBuilder retStr = new System.Text.StringBuilder(100);
                // The lookup writes the unit name into retStr, which starts with a capacity of
                // 100. An empty result means nothing was found.
                ImmoProgClass.BoschNumSearchECU(tl, retStr);
                string tmpECUStr = retStr.ToString();
                if(tmpECUStr != "")
                {
                    var result = MessageBox.Show("ECU:" + tmpECUStr + "\r\n" + MainForm.tipStrIsFilterMenu, MainForm.tipStrSearchRes,
                        MessageBoxButtons.YesNo);
                    // Only a Yes makes the returned name the search text. isSearchRes then forces
                    // the brand search below even though label6 shows the Bosch mode.
                    if (result == DialogResult.Yes)
                    {
                        this.ECUStr = tmpECUStr;
                        isSearchRes = true;
                    }
                }
                else
                {
                    // The answer to this box is not used. The code goes on to the empty-text check
                    // and the brand-mode test.
                    MessageBox.Show(MainForm.tipStrIsFilterMenu, MainForm.tipStrSearchNoRes,
                        MessageBoxButtons.YesNo);
                }
            }
            // An empty box (after the Bosch lookup, if any) restores the unfiltered tree and skips
            // the search.
            if (textBox1.Text == "")
            {
                InitBrand();
                return;
            }
            // Both operands are plain bools, so the result is the same as with ||: search in brand
            // mode, or after an accepted Bosch result.
            if(MainForm.listBrandStr == label6.Text | isSearchRes)
            {
                if (!isSearchRes)
                {
                    this.ECUStr = textBox1.Text;
                }
                string[] filterStrs = new string[] { };
                // The text is trimmed and runs of spaces are cut to one, so Split gives no empty
                // terms. Example: " golf  2010 " becomes "golf 2010" and then ["golf", "2010"],
                // with filterNum 2.
                this.ECUStr = this.ECUStr.Trim();
                int filterStrsSum = 0;
                int year = 0;
                while (this.ECUStr.Contains("  "))
                {
                    this.ECUStr = this.ECUStr.Replace("  ", " ");
                }
                filterStrs = this.ECUStr.Split(' ');
                filterStrsSum = filterStrs.Length;
                this.filterNum = filterStrsSum;
                // The first standalone four-digit number is taken as a year, e.g. 2010 in "golf
                // 2010". \b stops "12345" from matching, and a match is always exactly four
                // digits, so int.Parse cannot fail.
                string pattern_int = @"\b\d{4}\b";
                Match match_int = Regex.Match(this.ECUStr, pattern_int);
                if (match_int.Success)
                {
                    year = int.Parse(match_int.Value);
                }
                // found records whether any unit matched all terms. filterCount only supplies the
                // values stored in the dictionaries; matching depends only on which keys are
                // present.
                bool found = false;
                int filterCount = 0;
                for (int i = 0; i < this.brandList.Count; i++)
                {
                    // eDict holds the terms already matched on the current path from brand to
                    // model to unit. A unit is a full match when eDict.Count equals the number of
                    // terms.
                    Dictionary<string, int> eDict = new Dictionary<string, int>();
                    bool brand_found = false;
                    if (filterStrs.Length != 0)
                    {
                        foreach (string filterStr in filterStrs)
                        {
                            // The substring test ignores case, so "vw" matches a brand "VW Group".
                            if (this.brandList[i].IndexOf(filterStr, StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                brand_found = true;
                                filterCount++;
                                if (!eDict.ContainsKey(filterStr))
                                {
                                    eDict.Add(filterStr, filterCount);
                                }
                            }
                        }
                    }
                    if (this.brand2ModelDic.ContainsKey(this.brandList[i]))
                    {
                        List<string> modelList = this.brand2ModelDic[this.brandList[i]];
                        for (int j = 0; j < modelList.Count; j++)
                        {
                            // Snapshot of the brand-level matches. It is restored after this model
                            // (see below), so one model's matches never count for the next model.
                            Dictionary<string, int> eDicItem = eDict.ToDictionary(entry => entry.Key, entry => entry.Value);//deep copy dictionary
                            bool year_brand_found = false;
                            string model_brand = "";
                            if (filterStrs.Length != 0)
                            {
                                if (year > 0)
                                {
                                    // A model name holding a range such as "2008-2013" matches the
                                    // year when the range includes it at both ends. Substring(5,
                                    // 4) reads the end year after the dash.
                                    string pattern_range = @"\d{4}-\d{4}";
                                    Match match_range = Regex.Match(modelList[j], pattern_range);
                                    if (match_range.Success)
                                    {
                                        string range = match_range.Value;
                                        int years = int.Parse(range.Substring(0, 4));
                                        int yeare = int.Parse(range.Substring(5, 4));
                                        // The year is stored under its own text, so a typed "2010"
                                        // counts as matched. Example: terms ["golf", "2010"] and
                                        // model "Golf 2008-2013" match both terms at model level,
                                        // so every unit of that model is a full match.
                                        if (years <= year && yeare >= year && !eDict.ContainsKey(year.ToString()))
                                        {
                                            eDict.Add(year.ToString(), filterCount);
                                            year_brand_found = true;
                                            model_brand = year.ToString();
                                            filterCount++;
                                        }
                                    }
                                }

                                foreach (string filterStr in filterStrs)
                                {
                                    // A term that already matched the brand is not counted again
                                    // for the model.
                                    if (modelList[j].IndexOf(filterStr, StringComparison.OrdinalIgnoreCase) >= 0 && !eDict.ContainsKey(filterStr))
                                    {
                                        model_brand = filterStr;
                                        year_brand_found = true;
                                        filterCount++;
                                        eDict.Add(filterStr, filterCount);
                                    }
                                }
                            }
                            // Both unit dictionaries use the brand and model joined with no
                            // separator as their key. The list found here and the list in
                            // brandModel2EcuDic below are scanned the same way.
                            if (this.brandModel2TcuDic.ContainsKey(this.brandList[i] + modelList[j]))
                            {
                                List<string> TcuList = this.brandModel2TcuDic[this.brandList[i] + modelList[j]];
                                for (int k = 0; k < TcuList.Count; k++)
                                {
                                    // eDict (brand and model matches) is restored from this copy after
                                    // each control unit, so one unit's matches do not satisfy terms
                                    // for a sibling unit.
                                    Dictionary<string, int> eDicTcu = eDict.ToDictionary(entry => entry.Key, entry => entry.Value);//deep copy dictionary
                                    float tcuRet = 0;
                                    if (filterStrs.Length != 0)
                                    {
                                        foreach (string filterStr in filterStrs)
                                        {
                                            // A term counts here only if the unit name contains it
                                            // and no higher level has matched it yet. Only terms
                                            // found in the unit itself add to the similarity.
                                            if (TcuList[k].IndexOf(filterStr, StringComparison.OrdinalIgnoreCase) >= 0 && !eDict.ContainsKey(filterStr))
                                            {
                                                // The term is compared with the whole unit name. The
                                                // score rises as the term covers more of the name,
                                                // and the best score over all terms is kept for this
                                                // unit.
                                                float tret = GetRetSimilarity(filterStr.ToLower(), TcuList[k].ToLower());
                                                if (tret > tcuRet)
                                                {
                                                    tcuRet = tret;
                                                }
                                                filterCount++;
                                                eDict.Add(filterStr, filterCount);
                                                // findEcuList collects each distinct term that hit a
                                                // unit name, whether or not that unit went on to
                                                // match every term.
                                                if (!this.findEcuList.Contains(filterStr))
                                                {
                                                    this.findEcuList.Add(filterStr);
                                                }
                                            }
                                        }
                                        // Every term is now matched at some level, so the brand
                                        // and the brand+model key are added to the result lists,
                                        // each only once.
                                        if (eDict.Count == filterStrs.Length)
                                        {
                                            if (!this.brandStrList.Contains(this.brandList[i]))
                                            {
                                                this.brandStrList.Add(this.brandList[i]);
                                            }
                                            if (!this.modelStrList.Contains(this.brandList[i] + modelList[j]))
                                            {
                                                this.modelStrList.Add(this.brandList[i] + modelList[j]);
                                            }
                                            // Strict > keeps the first unit reached when scores
                                            // tie. A unit with score 0 is never chosen, as noted
                                            // for retCur.
                                            if (tcuRet > retCur)
                                            {
                                                retCur = tcuRet;
                                                this.brandCur = this.brandList[i];
                                                this.modelCur = modelList[j];
                                                this.ecuCur = TcuList[k];
                                            }
                                            found = true;
                                        }
                                    }
                                    else
                                    {
                                        if (TcuList[k].IndexOf(this.ECUStr, StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            if (!this.brandStrList.Contains(this.brandList[i]))
                                            {
                                                this.brandStrList.Add(this.brandList[i]);
                                            }
                                            if (!this.modelStrList.Contains(this.brandList[i] + modelList[j]))
                                            {
                                                this.modelStrList.Add(this.brandList[i] + modelList[j]);
                                            }
                                            float tret = GetRetSimilarity(this.ECUStr.ToLower(), TcuList[k].ToLower());
                                            if (tret > tcuRet)
                                            {
                                                tcuRet = tret;
                                            }
                                            if (tcuRet > retCur)
                                            {
                                                retCur = tcuRet;
                                                this.brandCur = this.brandList[i];
                                                this.modelCur = modelList[j];
                                                this.ecuCur = TcuList[k];
                                            }
                                            found = true;
                                        }
                                    }
                                    // eDict is reset to the snapshot taken before this unit, which
                                    // removes the terms matched in this unit's name.
                                    eDict = eDicTcu.ToDictionary(entry => entry.Key, entry => entry.Value);
                                }
                            }
                            // The same matching as in the block above, for the second unit list of
                            // this brand and model.
                            if (this.brandModel2EcuDic.ContainsKey(this.brandList[i] + modelList[j]))
                            {
                                List<string> EcuList = this.brandModel2EcuDic[this.brandList[i] + modelList[j]];
                                for (int k = 0; k < EcuList.Count; k++)
                                {
                                    // Snapshot taken before this unit, restored after it so its
                                    // matches stay local.
                                    Dictionary<string, int> eDicEcu = eDict.ToDictionary(entry => entry.Key, entry => entry.Value);//deep copy dictionary
                                    float ecuRet = 0;
                                    if (filterStrs.Length != 0)
                                    {
                                        foreach (string filterStr in filterStrs)
                                        {
                                            if (EcuList[k].IndexOf(filterStr, StringComparison.OrdinalIgnoreCase) >= 0 && !eDict.ContainsKey(filterStr))
                                            {
                                                float tret = GetRetSimilarity(filterStr.ToLower(), EcuList[k].ToLower());
                                                if (tret > ecuRet)
                                                {
                                                    ecuRet = tret;
                                                }
                                                filterCount++;
                                                eDict.Add(filterStr, filterCount);
                                                if (!this.findEcuList.Contains(filterStr))
                                                {
                                                    this.findEcuList.Add(filterStr);
                                                }
                                            }
                                        }
                                        if (eDict.Count == filterStrs.Length)
                                        {
                                            if (!this.brandStrList.Contains(this.brandList[i]))
                                            {
                                                this.brandStrList.Add(this.brandList[i]);
                                            }
                                            if (!this.modelStrList.Contains(this.brandList[i] + modelList[j]))
                                            {
                                                this.modelStrList.Add(this.brandList[i] + modelList[j]);
                                            }
                                            if (ecuRet > retCur)
                                            {
                                                retCur = ecuRet;
                                                this.brandCur = this.brandList[i];
                                                this.modelCur = modelList[j];
                                                this.ecuCur = EcuList[k];
                                            }
                                            found = true;
                                        }
                                    }
                                    else
                                    {
                                        if (EcuList[k].IndexOf(this.ECUStr, StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            if (!this.brandStrList.Contains(this.brandList[i]))
                                            {
                                                this.brandStrList.Add(this.brandList[i]);
                                            }
                                            if (!this.modelStrList.Contains(this.brandList[i] + modelList[j]))
                                            {
                                                this.modelStrList.Add(this.brandList[i] + modelList[j]);
                                            }
                                            float tret = GetRetSimilarity(this.ECUStr.ToLower(), EcuList[k].ToLower());
                                            if (tret > ecuRet)
                                            {
                                                ecuRet = tret;
                                            }
                                            if (ecuRet > retCur)
                                            {
                                                retCur = ecuRet;
                                                this.brandCur = this.brandList[i];
                                                this.modelCur = modelList[j];
                                                this.ecuCur = EcuList[k];
                                            }
                                            found = true;
                                        }
                                    }
                                    // eDict is reset after each unit, just like after each unit in
                                    // the first list.
                                    eDict = eDicEcu.ToDictionary(entry => entry.Key, entry => entry.Value);
                                }
                            }
                            // When the model matched a term or the year, the counter steps back
                            // once and the last such key is removed.
                            if (year_brand_found)
                            {
                                filterCount--;
                                if (model_brand != "")
                                {
                                    eDict.Remove(model_brand);
                                }
                            }
                            // eDict is then replaced by the brand-level snapshot, which drops
                            // every key added for this model before the next model is tried.
                            eDict = eDicItem.ToDictionary(entry => entry.Key, entry => entry.Value);
                        }
                    }
                    if (brand_found)
                    {
                        filterCount--;
                    }
                }
                // On a match InitBrand is called with the filled result lists, and the query is
                // recorded in the history list listBox5.
                if (found)
                {
                    InitBrand();
                    if (textBox1.Text != "")
                    {
                        // A new query goes to the top. A repeated query is moved to the top, so
                        // each query is listed at most once.
                        if (!this.listBox5.Items.Contains(this.textBox1.Text))
                        {
                            this.listBox5.Items.Insert(0, this.textBox1.Text);
                        }
                        else
                        {
                            if (this.listBox5.Items[0].ToString() != this.textBox1.Text)
                            {
                                this.listBox5.Items.Remove(this.textBox1.Text);
                                this.listBox5.Items.Insert(0, this.textBox1.Text);
                            }
                        }
                        // At most one entry is added per search, so removing the last entry once
                        // keeps the history at 10 or fewer.
                        if (this.listBox5.Items.Count > 10)
                        {
                            this.listBox5.Items.Remove(this.listBox5.Items[this.listBox5.Items.Count - 1]);
                        }
                    }
                }
                else
                {
                    // No match: all four tree lists are emptied. The result lists were already
                    // cleared at the start.
                    this.BrandListBox.Items.Clear();
                    this.modelListBox.Items.Clear();
                    this.engineListBox.Items.Clear();
                    this.ecuListBox.Items.Clear();
                }
            }

        }

        /// <summary>
        /// Resets a filtered view to the full tree: it clears the same search state as a new
        /// search, hides listBox5 and pictureBox6, and calls InitBrand. It does nothing unless the
        /// last search found at least one brand. The text in textBox1 stays.
        /// </summary>
        private void pictureBox2_DoubleClick(object sender, EventArgs e)
        {
            if(this.brandStrList.Count > 0)
            {
                listBox5.Visible = false;
                this.pictureBox6.Visible = false;
                this.brandStrList.Clear();
                this.modelStrList.Clear();
                this.engineStrList.Clear();
                this.ECUStr = "";
                this.filterNum = 0;
                this.findEcuList.Clear();

                this.brandCur = "";
                this.modelCur = "";
                this.engineCur = "";
                this.ecuCur = "";
                InitBrand();
            }
        }

        /// <summary>
        /// Settings are saved before the process ends. Environment.Exit also stops the wait-dialog
        /// thread and any other foreground threads. The form is disposed first, so the forms it owns
        /// (message boxes) are not finalized at exit after its controls' fonts.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveSetting();
            ImmoProgClass.closeWaitForm();
            Dispose();
            Environment.Exit(0);
        }
        //设置信息写入ini文件
        public static int SaveSetting()
        {
            // The dos config is saved only while curRefreshToken is not empty.
            if (curRefreshToken != "")
            {
                防盗编程器.dos.DosConfigUtil.saveConfig();
            }
            // Every value goes to the "setting" section of setting.ini in the startup directory.
            Files.FilesINI filesINI = new Files.FilesINI();
            // The language code is found through indexLanDic. An index with no code is saved as
            // "cn".
            if (curDlg.indexLanDic.ContainsKey(curDlg.lanIndex))
            {
                string lanStr = curDlg.indexLanDic[curDlg.lanIndex];
                filesINI.INIWrite("setting", "lan", lanStr, Application.StartupPath + "\\setting.ini");
            }
            else
            {
                filesINI.INIWrite("setting", "lan", "cn", Application.StartupPath + "\\setting.ini");
            }
            // The current font size is saved as text, e.g. "12".
            string strFontSize = curDlg.curFont.Size.ToString();
            filesINI.INIWrite("setting", "fontSize", strFontSize, Application.StartupPath + "\\setting.ini");

            // The style is not stored in a field of its own. It is derived from which colour set
            // SetStyle last applied to PlatformColor1.
            if (curDlg.PlatformColor1 == curDlg.startColor1)
            {
                filesINI.INIWrite("setting", "style", "blue", Application.StartupPath + "\\setting.ini");
            }
            else
            {
                filesINI.INIWrite("setting", "style", "green", Application.StartupPath + "\\setting.ini");
            }
            curDlg.writeKey();
            return 0;
        }

        /// <summary>
        /// Runs on the wait thread started by CWaitForm, using the title, text and progress values
        /// that CWaitForm stored. The dialog is put in the static form before ShowDialog, so
        /// MainForm_Activated and CloseWaitDialogWindow can reach it. ShowDialog blocks this thread
        /// until the dialog closes, and the thread then ends.
        /// </summary>
        public static void WaitForm()
        {
            form = new waitMessageForm(curDlg.waitFormTitle, curDlg.waitFormText, curDlg.lanIndex == 14, curDlg.waitFormProgressFlag, curDlg.waitFormProgressNum);
            form.ShowDialog();
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            // The static field is read once, so the checks and the call all use the same dialog
            // even if CWaitForm replaces it meanwhile.
            waitMessageForm dialog = form;
            if (dialog != null && !dialog.IsDisposed && dialog.IsHandleCreated)
            {
                // Setting TopMost and clearing it again raises the wait dialog above the main form
                // without pinning it on top of other windows; on the dialog's own thread.
                dialog.BeginInvoke(new Action(delegate { dialog.TopMost = true; dialog.TopMost = false; }));
            }
        }
        /// <summary>
        /// Starts a new wait dialog on its own thread, first ending any running one. The fields
        /// written here are read by WaitForm on the new thread. A progressNum of 0 is stored as 1;
        /// every other value is stored as given. Always returns 0.
        /// </summary>
        public static int CWaitForm(string title, string text, bool progressFlag, int progressNum)
        {
            curDlg.waitFormTitle = title;
            curDlg.waitFormText = text;
            curDlg.waitFormProgressFlag = progressFlag;
            if (progressNum == 0)
            {
                progressNum = 1;
            }
            curDlg.waitFormProgressNum = progressNum;
            // Only one wait dialog thread exists at a time. A running one is closed and ended before
            // a new one starts.
            if (curDlg.waitThread != null && curDlg.waitThread.IsAlive)
            {
                CloseWaitDialogWindow();
                // The closed dialog's thread ends by itself. It is aborted only when it does not:
                // an abort inside its message loop leaves Mono's shared X11 driver in disorder.
                if (!curDlg.waitThread.Join(2000))
                {
                    // Thread.Abort is used only after waiting 2000 ms for the closed dialog's
                    // thread to end.
                    curDlg.waitThread.Abort();
                }
            }
            // The new thread runs WaitForm, which creates the dialog and shows it until it is
            // closed.
            curDlg.waitThread = new Thread(new ThreadStart(WaitForm));
            curDlg.waitThread.Priority = ThreadPriority.Highest;
            curDlg.waitThread.Start();
            return 0;
        }
        /// <summary>
        /// Always returns 0.
        /// </summary>
        public static int closeWaiteForm()
        {
            // Closes the dialog and ends its thread. Nothing happens when no dialog is running.
            if (curDlg.waitThread != null && curDlg.waitThread.IsAlive)
            {
                CloseWaitDialogWindow();
                // The closed dialog's thread ends by itself. It is aborted only when it does not:
                // an abort inside its message loop leaves Mono's shared X11 driver in disorder.
                if (!curDlg.waitThread.Join(2000))
                {
                    curDlg.waitThread.Abort();
                }
            }
            return 0;
        }

        /// <summary>
        /// Under Mono a window outlives its aborted thread, so the dialog is first closed on its own
        /// thread.
        /// </summary>
        private static void CloseWaitDialogWindow()
        {
            waitMessageForm dialog = form;
            if (dialog != null && !dialog.IsDisposed && dialog.IsHandleCreated)
            {
                try
                {
                    // Invoke waits until the dialog's own thread has run Close. Errors are
                    // ignored, so a dialog that is already disposed or closing between the check
                    // and the call does not stop the Join that follows in the callers.
                    dialog.Invoke(new Action(dialog.Close));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Enter in the search box runs the same search as a click on pictureBox2.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                pictureBox2_Click(pictureBox2, new EventArgs());
            }
        }

        /// <summary>
        /// Sets label5 and the window caption to the same text. Off the UI thread it goes through
        /// Invoke, which waits until the UI thread has applied it.
        /// </summary>
        private void  SetTitle(string title)
        {
            if (label5.InvokeRequired)
            {
                Action<string> setpos = delegate (string x) { label5.Text = x; this.Text=x; };
                label5.Invoke(setpos, title);
            }
            else
            {
                label5.Text = title;
                this.Text = title;
            }
        }
        /// <summary>
        /// Adds an item to listBox1 (the search-mode list) from any thread. Off the UI thread it
        /// goes through Invoke, so the item exists when the call returns.
        /// </summary>
        private void AddListBox1Item(string text)
        {
            if (listBox1.InvokeRequired)
            {
                Action<string> setpos = delegate (string x)
                {
                    listBox1.Items.Add(x);
                };
                listBox1.Invoke(setpos, text);
            }
            else
            {
                listBox1.Items.Add(text);
            }
        }

        /// <summary>
        /// The same thread-safe add for listBox2, the language list.
        /// </summary>
        private void AddListBox2Item(string text)
        {
            if (listBox2.InvokeRequired)
            {
                Action<string> setpos = delegate (string x)
                {
                    listBox2.Items.Add(x);
                };
                listBox2.Invoke(setpos, text);
            }
            else
            {
                listBox2.Items.Add(text);
            }
        }
        /// <summary>
        /// The same thread-safe add for listBox3, the font-size list.
        /// </summary>
        private void AddListBox3Item(string text)
        {
            if (listBox3.InvokeRequired)
            {
                Action<string> setpos = delegate (string x)
                {
                    listBox3.Items.Add(x);
                };
                listBox3.Invoke(setpos, text);
            }
            else
            {
                listBox3.Items.Add(text);
            }
        }

        /// <summary>
        /// Loads every localized text for lanIndex from ImmoProgClass.getText into controls and
        /// static string fields. Each value is read from the one StringBuilder right after its own
        /// getText call, so the order of calls and reads must be kept. Each control is updated
        /// through Invoke when called off the UI thread. Always returns 0.
        /// </summary>
        private int SetLanText(int lanIndex)
        {
            System.Text.StringBuilder retStr = new System.Text.StringBuilder(1024);
            //初始化主界面
            string style = Files.FilesINI.INIRead("setting", "style", Application.StartupPath + "\\setting.ini").ToLower().Trim();
            if ("blue" == style)
            {
                ImmoProgClass.getText(lanIndex, 0xFFFF0001, retStr);
            }
            else
            {
                ImmoProgClass.getText(lanIndex, 0xFFFF0074, retStr);
            }

            commonText.mainFormTitle = retStr.ToString();
            SetTitle(retStr.ToString());

            // listBox1 is rebuilt with exactly two items. Index 0 is the Bosch-number search text
            // and index 1 is the brand search text.
            if (listBox1.InvokeRequired)
            {
                Action clearItems = delegate () { listBox1.Items.Clear(); };
                listBox1.Invoke(clearItems);
            }
            else
            {
                listBox1.Items.Clear();
            }
            ImmoProgClass.getText(lanIndex, 0xFFFF0003, retStr);
            AddListBox1Item(retStr.ToString());
            // Kept so that pictureBox2_Click can tell the Bosch-number mode from the text shown in
            // label6.
            listBoshStr = retStr.ToString();
            ImmoProgClass.getText(lanIndex, 0xFFFF000F, retStr);
            if (label1.InvokeRequired)
            {
                Action<string> setText = delegate (string x) { label1.Text = x; };
                label1.Invoke(setText, retStr.ToString());
            }
            else
            {
                label1.Text = retStr.ToString();
            }
            ImmoProgClass.getText(lanIndex, 0xFFFF0002, retStr);
            AddListBox1Item(retStr.ToString());
            listBrandStr = retStr.ToString();
            // label6 shows the item at searchIndex, which must be 0 or 1 because listBox1 now
            // holds two items.
            if (label6.InvokeRequired)
            {
                Action<string> setText = delegate (string x) { label6.Text = x; };
                label6.Invoke(setText, listBox1.Items[searchIndex].ToString());
            }
            else
            {
                label6.Text = listBox1.Items[searchIndex].ToString();
            }
            
            if (listBox2.InvokeRequired)
            {
                Action clearItems = delegate () { listBox2.Items.Clear(); };
                listBox2.Invoke(clearItems);
            }
            else
            {
                listBox2.Items.Clear();
            }
            // The language list is built from the .GGP files in the startup directory. The part of
            // each file name after the first underscore, lower-cased, is the language code; e.g.
            // "lang_EN.GGP" gives "en".
            string searchStr = "*.GGP";
            string[] GGPs = Directory.GetFiles(Application.StartupPath, searchStr, SearchOption.TopDirectoryOnly);
            int i = 0;
            int currentLanIndex = 0;
            Dictionary<string, string> langDic = new Dictionary<string, string>();
            for (int j = 0; j < GGPs.Length; j++)
            {
                string lanFileName = Path.GetFileNameWithoutExtension(GGPs[j]);
                int index = lanFileName.IndexOf("_");
                if (-1 != index)
                {
                    string GGPCountry = lanFileName.Substring(index + 1);
                    GGPCountry = GGPCountry.ToLower();
                    // langDic skips files with the same code. Codes not found in lanIndexDic are
                    // skipped as well and take no position in the list.
                    if (!langDic.ContainsKey(GGPCountry))
                    {
                        langDic.Add(GGPCountry, "1");
                        if (lanIndexDic.ContainsKey(GGPCountry))
                        {
                            int GGPLanIndex = lanIndexDic[GGPCountry];
                            // i is the item's position in listBox2. lanIndexIndexDic maps that
                            // position to the language index, and a position already present keeps
                            // its first mapping.
                            if (!lanIndexIndexDic.ContainsKey(i))
                            {
                                lanIndexIndexDic.Add(i, GGPLanIndex);
                            }
                            // The position of the active language is remembered for label7. It
                            // stays 0 if the active language has no file.
                            if (GGPLanIndex == lanIndex)
                            {
                                currentLanIndex = i;
                            }
                            if (lanIdDic.ContainsKey(GGPCountry))
                            {
                                // The language's display name comes from its text id in lanIdDic,
                                // or from id 0 when the code has none.
                                ImmoProgClass.getText(lanIndex, lanIdDic[GGPCountry], retStr);
                            }
                            else
                            {
                                ImmoProgClass.getText(lanIndex, 0, retStr);
                            }
                            string GGP_String = retStr.ToString();
                            if (Regex.IsMatch(GGP_String, @"^\\u[\dA-Fa-f]+$"))
                            {
                                GGP_String = Regex.Unescape(GGP_String);
                            }

                            AddListBox2Item(GGP_String);

                            i++;
                        }
                    }
                }
            }

            // label7 shows the active language. This indexing needs at least one recognised .GGP
            // file in listBox2.
            if (label7.InvokeRequired)
            {
                Action<string> setText = delegate (string x) { label7.Text = x; label7.Invalidate(); };
                label7.Invoke(setText, listBox2.Items[currentLanIndex].ToString());
            }
            else
            {
                label7.Text = listBox2.Items[currentLanIndex].ToString();
                label7.Invalidate();
            }

            if (listBox3.InvokeRequired)
            {
                Action clearItems = delegate () { listBox3.Items.Clear(); };
                listBox3.Invoke(clearItems);
            }
            else
            {
                listBox3.Items.Clear();
            }
            ImmoProgClass.getText(lanIndex, 0xFFFF0008, retStr);
            fontSizeStr = retStr.ToString();
            // Offers the sizes 10 to 18 in order, 9 items, each followed by the localized size
            // suffix. The loop reuses i, which is no longer needed for languages.
            for (i = 10; i <= 18; i++)
            {
                AddListBox3Item(i.ToString() + fontSizeStr);
            }
            // label8 shows the size of the current font with the same suffix.
            if (label8.InvokeRequired)
            {
                Action<string> setText = delegate (string x) { label8.Text = x; };
                label8.Invoke(setText, curFont.Size.ToString() + fontSizeStr);
            }
            else
            {
                label8.Text = curFont.Size.ToString() + fontSizeStr;
            }

            ImmoProgClass.getText(lanIndex, 0xFFFF0009, retStr);
            if (PlatformButton.InvokeRequired)
            {
                Action<string> setText = delegate (string x) { PlatformButton.Text = x; };
                PlatformButton.Invoke(setText, retStr.ToString());
            }
            else
            {
                PlatformButton.Text = retStr.ToString();
            }

            ImmoProgClass.getText(lanIndex, 0xFFFF000A, retStr);
            if (DealDataButton.InvokeRequired)
            {
                Action<string> setText = delegate (string x) { DealDataButton.Text = x; };
                DealDataButton.Invoke(setText, retStr.ToString());
            }
            else
            {
                DealDataButton.Text = retStr.ToString();
            }

            ImmoProgClass.getText(lanIndex, 0xFFFF000B, retStr);
            if (SettingButton.InvokeRequired)
            {
                Action<string> setText = delegate (string x) { SettingButton.Text = x; };
                SettingButton.Invoke(setText, retStr.ToString());
            }
            else
            {
                SettingButton.Text = retStr.ToString();
            }

            ImmoProgClass.getText(lanIndex, 0xFFFF000C, retStr);
            if (button1.InvokeRequired)
            {
                Action<string> setText = delegate (string x) { button1.Text = x; };
                button1.Invoke(setText, retStr.ToString());
            }
            else
            {
                button1.Text = retStr.ToString();
            }

            ImmoProgClass.getText(lanIndex, 0xFFFF000D, retStr);
            if (button2.InvokeRequired)
            {
                Action<string> setText = delegate (string x) { button2.Text = x; };
                button2.Invoke(setText, retStr.ToString());
            }
            else
            {
                button2.Text = retStr.ToString();
            }

            // mallStr is always loaded. button3 shows it in place of its normal text only while
            // mallFlag is set.
            ImmoProgClass.getText(lanIndex, 0xFFFF008B, retStr);
            mallStr = retStr.ToString();

            ImmoProgClass.getText(lanIndex, 0xFFFF000E, retStr);

            string button3Text = retStr.ToString();
            if (mallFlag)
            {
                button3Text = mallStr;
            }
            if (button3.InvokeRequired)
            {
                Action<string> setText = delegate (string x) { button3.Text = x; };
                button3.Invoke(setText, button3Text);
            }
            else
            {
                button3.Text = button3Text;
            }

            ImmoProgClass.getText(lanIndex, 0xFFFF0010, retStr);
            if (label2.InvokeRequired)
            {
                Action<string> setText = delegate (string x) { label2.Text = x; };
                label2.Invoke(setText, retStr.ToString());
            }
            else
            {
                label2.Text = retStr.ToString();
            }

            ImmoProgClass.getText(lanIndex, 0xFFFF0012, retStr);
            tipStrConnectedSuccess = retStr.ToString();

            ImmoProgClass.getText(lanIndex, 0xFFFF0013, retStr);
            tipStrNotConenected = retStr.ToString();

            ImmoProgClass.getText(lanIndex, 0xFFFF0014, retStr);
            // A literal backslash-n in this text becomes a real line break for the message box.
            tipStrConfirmConnect = retStr.ToString().Replace("\\n","\r\n");

            ImmoProgClass.getText(lanIndex, 0xFFFF0015, retStr);
            // These three texts are the question and titles used by the Bosch-number search in
            // pictureBox2_Click.
            tipStrIsFilterMenu = retStr.ToString();
            ImmoProgClass.getText(lanIndex, 0xFFFF0016, retStr);
            tipStrSearchRes = retStr.ToString();

            ImmoProgClass.getText(lanIndex, 0xFFFF0017, retStr);
            tipStrSearchNoRes = retStr.ToString();

            // The texts from here on are only stored in static fields for messages and dialogs
            // shown by other code.
            ImmoProgClass.getText(lanIndex, 25, retStr);
            OkStr = retStr.ToString();

            ImmoProgClass.getText(lanIndex, 25, retStr);
            retryStr = retStr.ToString();

            ImmoProgClass.getText(lanIndex, 81, retStr);
            cancelStr = retStr.ToString();

            ImmoProgClass.getText(lanIndex, 0xFFFF0023, retStr);
            tipStrCheckInternet = retStr.ToString();

            ImmoProgClass.getText(lanIndex, 0xFFFF0025, retStr);
            tipStrLoginFail = retStr.ToString();

            ImmoProgClass.getText(lanIndex, 0xFFFFFF25, retStr);
            getSerialNoFail = retStr.ToString();

            ImmoProgClass.getText(lanIndex, 8, retStr);
            waitTitleStr = retStr.ToString();

            ImmoProgClass.getText(lanIndex, 56, retStr);
            dealingData = retStr.ToString();

            ImmoProgClass.getText(lanIndex, 0xFFFF003B, retStr);
            regFailStr = retStr.ToString();

            ImmoProgClass.getText(lanIndex, 169, retStr);
            warningStr = retStr.ToString();
            ImmoProgClass.getText(lanIndex, 0xFFFF0097, retStr);
            overdueStr = retStr.ToString();
            return 0;
        }

    }
}
