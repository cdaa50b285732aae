/*
 * Shows a checklist of episodes supplied through Title and List, lets the user pick a folder and a
 * save type, and then resolves and queues every checked episode on a worker thread. Load fills the
 * save-type combo from saveTypeName, restores the last folder and calls InitializeList, which
 * turns each List entry into a row whose Tag holds that entry. dsBegin_Click gathers the checked
 * Tags into selectList, prepares the folder, sets BeginDownload and starts Download on a new
 * thread. Download turns dictionary entries into BilibiliPInfo objects and hands each one to
 * addDown, which either adds a row to the shared download panel through Invoke or fetches the file
 * directly. BeginDownload is shared between the two threads and keeps the form open until Download
 * finishes.
 */
using DSkin;
using DSkin.Controls;
using DSkin.DirectUI;
using DSkin.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace QuavaZa
{
    public class BatchDownload : DSkinForm
    {
        #region Internal Types
        /// <summary>
        /// 批量下载选择
        /// </summary>
        private bool BeginDownload = false;//是否已开始下载

        /// <summary>
        /// Read twice: as the subfolder name when dsCheckCreateDir is checked, and as an argument
        /// to GetFilePath for type 4. The caller must set it before the form loads.
        /// </summary>
        public string Title = "";//标题
        /// <summary>
        /// Entries are either Mode.BilibiliPInfo objects or Dictionary&lt;string, object&gt; read
        /// by the keys "Index", "title", "part", "aid" and "epid". The list is read once, in
        /// InitializeList during Load, so later changes do not show.
        /// </summary>
        public List<object> List = new List<object>();//视频列表  //[集数,地址]
        /// <summary>
        /// Filled on the UI thread by dsBegin_Click, then read and replaced by Download on the
        /// worker thread.
        /// </summary>
        private List<object> selectList = new List<object>();//已经选择的视频列表
        /// <summary>
        /// Set in dsBegin_Click, with the title subfolder appended when that option is checked, and
        /// then copied into each entry that is queued.
        /// </summary>
        private string dirPath = "";//文件夹路径
        /// <summary>
        /// Holds one slot per selectList item at the same position, so a resolved object can
        /// replace its source in place.
        /// </summary>
        private List<object> saveList = new List<object>();
        /// <summary>
        /// Display text maps to a save-type code that addDown switches on. The codes are
        /// deliberately not in list order: 0,1,3,2,4. Two messages with identical text would make
        /// this initializer throw.
        /// </summary>
        private Dictionary<string, int> saveTypeName = new Dictionary<string, int> { { Common.Language.GetMsg(227), 0 }, { Common.Language.GetMsg(228), 1 },
            { Common.Language.GetMsg(240), 3 }, { Common.Language.GetMsg(229), 2 }, { Common.Language.GetMsg(243), 4 } };

        /// <summary>
        /// Control.Invoke takes a Delegate, so each anonymous method is cast to this parameterless
        /// type before it is passed.
        /// </summary>
        private delegate void UiAction();
        #endregion

        #region Constructor
        /// <summary>
        /// Only the controls are built here; the episode rows need Title and List, so they are
        /// added later, in Load.
        /// </summary>
        public BatchDownload()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods 辅助方法
        /// <summary>
        /// 当前状态
        /// </summary>
        /// <param name="Msg"></param>
        private void ChangeMsg(string Msg)
        {
            // Invoke runs the assignment on the UI thread and blocks the caller until it is done,
            // so this works from both the worker and the UI thread.
            base.Invoke((UiAction)delegate
            {
                dsBegin.Text = Msg;
            });
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void InitializeList()
        {
            // Captions come from numbered language messages, so they follow the active language
            // pack.
            dsLblTitle.Text = Common.Language.GetMsg(244);//标题列表
            dsCheckAll.Text = Common.Language.GetMsg(245);//全选
            dsBegin.Text = Common.Language.GetMsg(246);//开始下载
            dsCheckCreateDir.Text = Common.Language.GetMsg(247);//创建文件夹

            base.Animation.Effect = null;      
            // Clearing also removes the designer's sample label, which would otherwise be treated
            // as an episode row.
            dsklistSearchResult.Items.Clear();
            // Dictionary entries are collected with their index text so they can be sorted before
            // their rows are added.
            List<KeyValuePair<string, object>> dicsort = new List<KeyValuePair<string, object>>();
            foreach (object objDic in List)
            {
                // The test compares exact types, so only a BilibiliPInfo itself takes the else
                // branch; any other object, including a derived type, goes down the dictionary
                // path. A null entry throws here.
                if (objDic.GetType() != typeof(Mode.BilibiliPInfo))
                {
                    string indexText = "-1";
                    try
                    {
                        // An entry that is not a dictionary, or has no "Index" key, throws; the
                        // empty catch keeps "-1".
                        indexText = (objDic as Dictionary<string, object>)["Index"].ToString();
                    }
                    catch
                    {
                    }
                    // A list keeps entries with the same index, such as two without a readable
                    // Index, which both get "-1".
                    dicsort.Add(new KeyValuePair<string, object>(indexText, objDic));
                }
                else  //AB补丁
                {
                    // BilibiliPInfo entries are added in input order, ahead of all dictionary
                    // entries, which are added after sorting.
                    string label = string.Format("第{0}集 {1}", (objDic as Mode.BilibiliPInfo).P, (objDic as Mode.BilibiliPInfo).Name);
                    AddList(label, objDic);
                }
            }
            // Example of the ordering below: keys "2", "10", "1.5" and "x" come out as 10, 2, 1.5,
            // then x at -1. OrderByDescending is stable, so entries with equal keys keep their
            // input order.
            if (dicsort.Count > 0)
            {
                // Descending by episode number, so "10" comes before "9"; an index that is not a
                // number goes last.
                var sortDics = dicsort.OrderByDescending(objDic => double.TryParse(objDic.Key, out double index) ? index : -1);
                foreach (KeyValuePair<string, object> objDic in sortDics)
                {
                    // The label shows the index text as it is, so an entry without an Index is
                    // listed as episode -1.
                    string label = string.Format("第{0}集 ", objDic.Key);
                    try
                    {
                        // Without a "title" key the label ends after the episode number.
                        label += (objDic.Value as Dictionary<string, object>)["title"].ToString();
                    }
                    catch
                    {
                    }
                    // The dictionary itself becomes the row's Tag, so the selection later hands
                    // Download the same object that was in List.
                    AddList(label, objDic.Value);
                }
            }
        }
        /// <summary>
        /// Builds one row. Its Tag carries the list entry, and its checkbox is the label's first
        /// child, which dsCheckAll_CheckedChanged and dsBegin_Click reach through Controls[0].
        /// </summary>
        private void AddList(string label, object o)
        {
            DuiLabel label2 = new DuiLabel();
            DuiCheckBox checkBox = new DuiCheckBox();
            checkBox.Cursor = Cursors.Hand;
            checkBox.CheckFlagColor = Color.DodgerBlue;
            // Rows start checked to match dsCheckAll, whose designer default is checked.
            checkBox.Checked = true;
            checkBox.Name = "cb";

            label2.Controls.Add(checkBox);
            label2.ForeColor = Color.Black;
            label2.AutoSize = true;
            label2.CanFocus = true;
            label2.Margin = new Padding(0, 5, 0, 5);
            label2.TextInnerPadding = new Padding(0, 1, 0, 0);
            label2.Font = new Font("Microsoft YaHei", 9f, GraphicsUnit.Point);
            // The leading full-width spaces leave room for the checkbox drawn as the label's child
            // at its left edge.
            label2.Text = "　　" + label;
            label2.Tag = o;
            // Rows appear in call order, so BilibiliPInfo rows come before the sorted dictionary
            // rows.
            dsklistSearchResult.Items.Add(label2);
        }
        /// <summary>
        /// 点击选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dsklistSearchResult_LabelClicked(object sender, DuiMouseEventArgs e)
        {
        }
        /// <summary>
        /// 防止点击最大化时错位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatchDownload_ResizeEnd(object sender, EventArgs e)
        {
            // The same handler is also wired to Resize, so any maximize is undone at once.
            if (base.WindowState == FormWindowState.Maximized)
            {
                // The form is fixed-size and has MaximizeBox turned off, so this is a second guard
                // against a maximized layout.
                base.WindowState = FormWindowState.Normal;
            }
        }
        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dsCheckAll_CheckedChanged(object sender, EventArgs e)
        {
            // Only dsCheckAll is wired to this handler; the designer sets its Checked state before
            // attaching the handler, so the handler does not run during construction.
            bool checkStatus = (sender as DSkinCheckBox).Checked;
            // Each item is cast to DuiLabel and needs a checkbox as its first child; rows from
            // AddList meet both conditions.
            foreach (DuiLabel label2 in dsklistSearchResult.Items)
            {
                (label2.Controls[0] as DuiCheckBox).Checked = checkStatus;
            }
        }
        /// <summary>
        /// 选择文件夹
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dsBtnPath_Click(object sender, EventArgs e)
        {
            //选择文件夹
            FolderBrowserDialog dia = new FolderBrowserDialog();
            // Cancelling the dialog leaves the current path text unchanged.
            if (dia.ShowDialog() == DialogResult.OK)
            {
                // Only the text box changes; dirPath is read from it when downloading starts, so a
                // path typed by hand is used the same way.
                dsTxtPath.Text = dia.SelectedPath;
            }
        }
        /// <summary>
        /// 批量下载核心
        /// </summary>
        private void Download()
        {
            //检测文件夹类型
            int createType = 0;
            // The combo box is read through Invoke because Download runs on a worker thread.
            // Invoke blocks until the read finishes. Text that is not a key throws
            // KeyNotFoundException.
            base.Invoke((UiAction)delegate
            {
                // Runs on the UI thread; the captured createType is visible to the worker once
                // Invoke returns.
                createType = saveTypeName[cmbSaveType.Text];
            });
            int restricted = 0;
            // A 1-based counter used both for the progress text and, minus one, as the saveList
            // slot.
            int num = 0;
            // A new list for each run, so slots from a previous run never carry over.
            saveList = new List<object>();//保存下载位置
            //获得获取下载地址成功的剧集
            foreach (object obj in selectList)
            {
                // saveList starts as a copy of the selection, and each slot is replaced in place
                // by its resolved entry. Slots stay aligned with selectList by position.
                saveList.Add(obj);
            }
            // Items are handled one at a time, in selection order; each one waits for its network
            // lookups and for the Invoke calls in QueueDownload.
            foreach (object obj in selectList)
            {
                num++;
                if (obj.GetType() != typeof(Mode.BilibiliPInfo))
                {
                    // The label here falls back to 1 instead of -1. A string such as "3.5" throws
                    // FormatException and gives 1, while a double 2.5 becomes 2 because Convert
                    // rounds to even.
                    int sindex = 1;
                    try
                    {
                        sindex = Convert.ToInt32((obj as Dictionary<string, object>)["Index"]);
                    }
                    catch
                    {
                    }
                    string label = string.Format("第{0}集 ", sindex);
                    try
                    {
                        label += (obj as Dictionary<string, object>)["title"].ToString();
                    }
                    catch
                    {
                    }
                    // Example: the second of five items with Index 3 and title "T" shows "第3集
                    // T（2/5）".
                    ChangeMsg(string.Format("{0}（{1}/{2}）", label, num, selectList.Count));
                    int CID = 0;
                    Dictionary<string, object> dic = obj as Dictionary<string, object>;
                    // Unlike Index and title, "part" and "aid" are read outside any try, so each
                    // dictionary entry must carry both; a missing key ends the loop with an
                    // exception.
                    int part = Convert.ToInt32(dic["part"]);
                    Mode.BilibiliVideo videoinfo = Dal.Bilibili.GetVideoInfo(Convert.ToInt32(dic["aid"]), part);
                    // Region-restricted episodes are only counted. They are neither queued nor
                    // resolved.
                    if (videoinfo.Title.Contains("本作品仅供港澳台地区用户观看"))
                    {
                        restricted++;
                    }
                    else
                    {
                        // CID stays 0 when no part in DownLoadData matches, and formatCID then
                        // receives 0.
                        foreach (Mode.BilibiliPInfo p in videoinfo.DownLoadData)
                        {
                            // The first element of DownLoadData whose P equals part supplies the
                            // Cid; later matches are ignored.
                            if (part == p.P)
                            {
                                CID = p.Cid;
                                break;
                            }
                        }
                        // formatCID gets the matched value together with the video info and the
                        // entry, and its result is the Cid used from here on.
                        CID = Dal.Data.formatCID(CID, videoinfo, dic);
                        try
                        {
                            double pp = 1;
                            try
                            {
                                // Index is preferred for the episode number, with part as the
                                // fallback. If both fail, the exception reaches the outer catch
                                // and this episode is skipped without a message.
                                pp = Convert.ToDouble((obj as Dictionary<string, object>)["Index"]);
                            }
                            catch
                            {
                                pp = Convert.ToDouble((obj as Dictionary<string, object>)["part"]);
                            }
                            // Stays 0 when "epid" is missing or not convertible.
                            int animeCID = 0;
                            try
                            {
                                animeCID = Convert.ToInt32((obj as Dictionary<string, object>)["epid"]);
                            }
                            catch
                            {
                            }

                            Mode.BilibiliPInfo newbpi;
                            // A missing "title" or "aid" throws here, so the episode is skipped
                            // and its saveList slot keeps the original dictionary.
                            newbpi = new Mode.BilibiliPInfo
                            {
                                Name = label,
                                PName = (obj as Dictionary<string, object>)["title"].ToString(),
                                Av = Convert.ToInt32((obj as Dictionary<string, object>)["aid"]),
                                P = pp,
                                AnimeCID = animeCID,
                                Cid = CID,
                                dirPath = dirPath
                            };
                            // num was already incremented, so num - 1 is this item's zero-based
                            // position.
                            saveList[num - 1] = newbpi;
                            // The slot is written before addDown runs, so an exception in addDown
                            // still leaves the resolved object in saveList.
                            addDown(createType, newbpi);
                        }
                        catch
                        {
                        }
                        // The pause follows only region-free dictionary items, including ones
                        // whose resolution failed. BilibiliPInfo items and restricted items do not
                        // wait.
                        Thread.Sleep(100);
                    }
                }
                else//AP补丁
                {
                    (obj as Mode.BilibiliPInfo).dirPath = dirPath;
                    // dirPath is written onto the object taken from the row's Tag, which is the
                    // same instance held in List.
                    string label = string.Format("第{0}集 {1}", (obj as Mode.BilibiliPInfo).P, (obj as Mode.BilibiliPInfo).Name);
                    ChangeMsg(string.Format("{0}（{1}/{2}）", label, num, selectList.Count));
                    // No try surrounds this call, so an exception from addDown or QueueDownload on
                    // this path ends Download.
                    addDown(createType, obj as Mode.BilibiliPInfo);
                }
            }
            // After the run, selectList holds resolved BilibiliPInfo objects where resolution
            // succeeded, and the original entries elsewhere.
            selectList = new List<object>();
            // Copies the results back, so selectList mirrors saveList after the run.
            foreach (object obj in saveList)
            {
                selectList.Add(obj);
            }
            ChangeMsg("批量下载000");
            // Hiding the overlay has to run on the UI thread, because this code runs on the
            // worker.
            base.Invoke((UiAction)delegate
            {
                dsPanelLoading.Visible = false;
            });
            // Clearing the flag lets FormClosing allow the window to close again. The reset is
            // skipped if the loop throws.
            BeginDownload = false;
        }
        /// <summary>
        /// index is the save-type code from saveTypeName; any value outside 0 to 4 matches no case
        /// and does nothing.
        /// </summary>
        private void addDown(int index, Mode.BilibiliPInfo pInfo)
        {
            switch (index)
            {
                case 0:
                case 1:
                case 2:
                case 3:

                    // Quality codes: type 0 gives 3, type 1 gives 2, types 2 and 3 give 1.
                    int Qu = (index == 0 ? 3 : (index == 1 ? 2 : 1));
                    // Types 1 and 3 are saved as MP4, and types 0 and 2 are not.
                    bool isMp4 = (index == 3 || index == 1);
                    // Example: type 2 gives quality 1 and no MP4, and QueueDownload passes 1 to
                    // analysisClick; type 3 gives quality 1 and MP4, and passes 0.
                    QueueDownload(pInfo, isMp4, index, Qu);
                    break;
                //AB补丁
                case 4:
                    // For type 4 the file name is used only in the status text.
                    string filename = Common.NewC.GetFileName(pInfo);
                    ChangeMsg(string.Format("正在获取{0}地址中 。。。", filename));
                    // The path is built from the dirPath field, with the ".mp4" extension passed
                    // in.
                    string savepath = Common.NewC.GetFilePath(pInfo.P, Title, pInfo.PName, pInfo.Av, ".mp4", dirPath);
                    // Type 4 skips the download list and fetches the file directly into savepath.
                    Common.Curl.DownFile(string.Format("/h5/mp4?cid={0}_HTML5MP4", pInfo.Cid), savepath, true);
                    break;
            }
        }
        /// <summary>
        /// Builds a new BilibiliPInfo that carries the save settings, leaving the caller's object
        /// untouched, then adds a download row for it on the UI thread unless an equal entry is
        /// already queued.
        /// </summary>
        private void QueueDownload(Mode.BilibiliPInfo pInfor, bool isMp4, int Type, int qn)
        {
            // The second argument is 1 only for type 2.
            Dal.MediaApi.analysisClick(pInfor.Cid,Type==2?1:0);
            string filename = pInfor.Name;
            // Exceptions are passed on to addDown's caller. The dictionary path in Download
            // catches them, while the BilibiliPInfo path does not.
            try
            {
                // Mp3Url is explicitly null; every other field is copied from the input or taken
                // from the arguments.
                Mode.BilibiliPInfo PInfo = new Mode.BilibiliPInfo
                {
                    Av = pInfor.Av,
                    Cid = pInfor.Cid,
                    IsMp4 = isMp4,
                    Type = Type,
                    Qu = qn,
                    Name = pInfor.Name,
                    PName = pInfor.PName,
                    Mp3Url = null,
                    AnimeCID = pInfor.AnimeCID,
                    AnimeID = pInfor.AnimeID,
                    dirPath = pInfor.dirPath,
                    P = pInfor.P
                };
                // Invoke blocks the worker until the row is added or skipped, so rows appear in
                // selection order.
                base.Invoke((UiAction)delegate
                {
                    //添加到下载列表
                    //是否已在下载中
                    foreach (object objControl in Home.Access.Download_Downloading.Controls)
                    {
                        if (objControl.GetType() == typeof(Control.Download))
                        {
                            // Every Control.Download in the panel must carry a BilibiliPInfo Tag;
                            // otherwise ppInfor is null and the comparison below throws.
                            Mode.BilibiliPInfo ppInfor = (objControl as Control.Download).Tag as Mode.BilibiliPInfo;
                            // An entry counts as already queued when Cid, IsMp4 and Type all
                            // match. The return leaves only this delegate, so nothing is added.
                            if (ppInfor.Cid == PInfo.Cid && ppInfor.IsMp4 == isMp4 && ppInfor.Type == PInfo.Type)
                            {
                                return;
                            }
                        }
                    }
                    Control.Download com = new Control.Download();
                    // Image and Title are looked up by name inside Control.Download.
                    // Indexing [0] throws if either is absent.
                    com.Size = new Size(1053, 100);
                    ((com.Controls.Find("Image", true)[0]) as DSkinPictureBox).Image =
                    (Type == 0 ? QuavaZa.Properties.Resources.BitmapResource02() : (Type == 1 || Type == 3 ? QuavaZa.Properties.Resources.BitmapResource12() : QuavaZa.Properties.Resources.BitmapResource13()));
                    // The caption is built from the new copy, so it reflects the chosen type.
                    com.Controls.Find("Title", true)[0].Text = Common.NewC.GetFileName(PInfo);
                    // Setting the Tag lets later duplicate checks, from this form or another one,
                    // find this entry.
                    com.Tag = PInfo;
                    Home.Access.Download_Downloading.Controls.Add(com);
                    // Start is called after the row is in the panel, on the UI thread.
                    com.Start();
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

        #region 批量下载选择
        /// <summary>
        /// 开始下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dsBegin_Click(object sender, EventArgs e)
        {
            // Nothing is read or saved until this check passes.
            if (!Common.NewC.FfmpegIsReady())
            {
                MessageBox.Show(Common.Language.GetMsg(256),
                Common.Language.GetMsg(128),
                 MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }


            //文件夹保存
            dirPath = dsTxtPath.Text;
            try
            {
                // The file name is appended without a separator, so the path is right only if
                // ConfigDir ends with one.
                string dirTxt = Common.PubliConfig.ConfigDir + "batchfoldername";
                // The chosen folder is remembered before the title subfolder is appended, so the
                // next session restores the parent folder. A write failure is ignored.
                File.WriteAllText(dirTxt, dirPath, Encoding.UTF8);
            }
            catch
            {
            }

            //保存到传统命名格式文件夹
            if (dsCheckCreateDir.Checked) dirPath = dirPath + Path.DirectorySeparatorChar + Common.NewC.FormatFileName(Title);


            // An empty or invalid path makes CreateDirectory throw here on the UI thread, before
            // any selection is made.
            if (!Directory.Exists(dirPath))
            {
                // CreateDirectory also creates any missing parent folders, so a new title
                // subfolder under a new parent works.
                Directory.CreateDirectory(dirPath);
            }
            // The previous run's selection, which Download replaced with resolved objects, is
            // dropped before this run's selection is gathered.
            selectList.Clear();
            foreach (DuiLabel label2 in dsklistSearchResult.Items)
            {
                if ((label2.Controls[0] as DuiCheckBox).Checked)
                {
                    // The Tag is the original List entry, so BilibiliPInfo entries are shared with
                    // the form's list and are changed by Download.
                    selectList.Add(label2.Tag);
                }
            }
            // By this point the folder has already been saved and created, even if nothing is
            // checked.
            if (selectList.Count == 0)
            {
                MessageBox.Show(Common.Language.GetMsg(249),
                Common.Language.GetMsg(128),
                 MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // ChangeMsg uses Invoke, which on the UI thread runs the delegate immediately.
            this.ChangeMsg(Common.Language.GetMsg(250));    
            base.MinimizeBox = true;
            dsPanelLoading.Visible = true;
            // The flag is set before the worker starts, so the form cannot close while Download is
            // running.
            BeginDownload = true;
            // A new Thread runs in the foreground by default, so the process keeps running until
            // Download returns.
            new Thread(new ThreadStart(this.Download)).Start();
        }
        /// <summary>
        /// 是否可以关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatchDownload_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused for as long as a batch is being resolved.
            if (BeginDownload)
            {
                // Cancelling here covers every close request the form receives while the flag is
                // set.
                e.Cancel = true;
            }
        }
        /// <summary>
        /// 语言包加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatchDownload_Load(object sender, EventArgs e)
        {
            // The designer parks the loading panel off-screen at x = -2111. It is moved into place
            // here and shown only by Visible.
            dsPanelLoading.Location = new Point(-2, 31);
            // The combo shows only the display texts; Download maps the chosen text back to its
            // code through the same dictionary.
            foreach (string key in saveTypeName.Keys)
            {
                cmbSaveType.Items.Add(key);
            }
            // Selecting the first item requires saveTypeName to be non-empty.
            cmbSaveType.Text = cmbSaveType.Items[0].ToString();

            // This is the same file that dsBegin_Click writes, which carries the folder between
            // sessions.
            string dirTxt = Common.PubliConfig.ConfigDir + "batchfoldername";
            if (File.Exists(dirTxt))
            {
                // The saved folder file is read back exactly as written, with no check that the
                // folder still exists.
                dsTxtPath.Text = File.ReadAllText(dirTxt, Encoding.UTF8);
            }
            else
            {
                // Without a saved file, the configured download folder is used.
                dsTxtPath.Text = Common.PubliConfig.DownloadDir;
            }
            // The list is built only after the path and save type are set, and after Title and
            // List were assigned by the caller.
            InitializeList();
            // Focus goes to the list so that clicks on other controls do not leave the caret in
            // the path box.
            dsklistSearchResult.Focus();
        }
        /// <summary>
        /// 选择保存格式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbSaveType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Repaints the list panel and moves focus back to the list after the drop-down closes.
            dsPanelList.Invalidate();
            dsklistSearchResult.Focus();
        }
        /// <summary>
        /// 输入框等获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Control_Click(object sender, EventArgs e)
        {
            // Shared by dsCheckAll and dsPanelList, so clicking either one gives focus back to the
            // list.
            dsklistSearchResult.Focus();
        }

        #endregion

        #region Designer
        /// <summary>
        /// InitializeComponent adds nothing to this container, so it stays null and Dispose only
        /// calls the base method.
        /// </summary>
        private IContainer components = null;
        private DSkinLabel dsLblTitle;
        private DSkinListBox dsklistSearchResult;
        /// <summary>
        /// This designer sample row, together with its child checkbox, is removed when
        /// InitializeList clears the list.
        /// </summary>
        private DuiLabel duiLabelSample;
        private DuiCheckBox duiCheckBoxSample;
        private DSkinCheckBox dsCheckAll;
        private DSkinButton dsBegin;
        private DSkinPanel dsPanelPath;
        private DSkinTextBox dsTxtPath;
        private DSkinPanel dsPanelList;
        private DSkinPanel dsPanelHLine;
        private DSkinPictureBox dsBtnPath;
        private DSkinPanel dsPanelVLine;
        /// <summary>
        /// An overlay shown while Download runs; it is hidden again at the end of the run.
        /// </summary>
        private DSkinPanel dsPanelLoading;
        /// <summary>
        /// A standard WinForms ComboBox set to DropDownList, so its text is always one of the
        /// saveTypeName keys once Load has filled it.
        /// </summary>
        private ComboBox cmbSaveType;
        private DSkinCheckBox dsCheckCreateDir;

        /// <summary>
        /// Releases the container if it exists, then lets the base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires the events. Several values here matter at
        /// runtime: dsCheckAll and dsCheckCreateDir start checked, the loading panel starts hidden
        /// and off-screen, and the form is fixed-size, topmost and cannot be maximized. Resize and
        /// ResizeEnd share one handler, and the handlers are attached after the initial checked
        /// states are set.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BatchDownload));
            this.dsLblTitle = new DSkinLabel();
            this.dsklistSearchResult = new DSkinListBox();
            this.duiLabelSample = new DuiLabel();
            this.duiCheckBoxSample = new DuiCheckBox();
            this.dsCheckAll = new DSkinCheckBox();
            this.dsBegin = new DSkinButton();
            this.dsPanelPath = new DSkinPanel();
            this.dsBtnPath = new DSkinPictureBox();
            this.dsTxtPath = new DSkinTextBox();
            this.dsPanelList = new DSkinPanel();
            this.cmbSaveType = new ComboBox();
            this.dsPanelVLine = new DSkinPanel();
            this.dsPanelHLine = new DSkinPanel();
            this.dsPanelLoading = new DSkinPanel();
            this.dsCheckCreateDir = new DSkinCheckBox();
            ((ISupportInitialize)(this.dsklistSearchResult)).BeginInit();
            this.dsPanelPath.SuspendLayout();
            this.dsPanelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // dsLblTitle
            // 
            this.dsLblTitle.Font = new Font("Microsoft YaHei", 9F);
            this.dsLblTitle.Location = new Point(7, 7);
            this.dsLblTitle.Name = "dsLblTitle";
            this.dsLblTitle.Size = new Size(54, 18);
            this.dsLblTitle.TabIndex = 0;
            this.dsLblTitle.Text = "";
            // 
            // dsklistSearchResult
            // 
            this.dsklistSearchResult.BackColor = Color.Transparent;
            this.dsklistSearchResult.Font = new Font("Microsoft YaHei", 9F);
            this.dsklistSearchResult.Items.Add(this.duiLabelSample);
            this.dsklistSearchResult.Location = new Point(7, 43);
            this.dsklistSearchResult.Name = "dsklistSearchResult";
            this.dsklistSearchResult.ScrollBarWidth = 12;
            this.dsklistSearchResult.Size = new Size(327, 281);
            this.dsklistSearchResult.TabIndex = 1;
            this.dsklistSearchResult.Text = "";
            this.dsklistSearchResult.Value = 0D;
            // 
            // duiLabelSample
            // 
            this.duiLabelSample.AutoSize = true;
            this.duiLabelSample.Controls.Add(this.duiCheckBoxSample);
            this.duiLabelSample.DesignModeCanResize = false;
            this.duiLabelSample.Font = new Font("Microsoft YaHei", 9F);
            this.duiLabelSample.IsMoveParentPaint = false;
            this.duiLabelSample.Location = new Point(0, 2);
            this.duiLabelSample.Margin = new Padding(0, 2, 2, 0);
            this.duiLabelSample.Name = "duiLabelSample";
            this.duiLabelSample.Size = new Size(96, 18);
            this.duiLabelSample.Text = "";
            this.duiLabelSample.TextInnerPadding = new Padding(0, 1, 0, 0);
            // 
            // duiCheckBoxSample
            // 
            this.duiCheckBoxSample.CheckAlign = ContentAlignment.MiddleLeft;
            this.duiCheckBoxSample.Checked = false;
            this.duiCheckBoxSample.CheckFlagColor = Color.FromArgb(93, 151, 2);
            this.duiCheckBoxSample.CheckFlagColorDisabled = Color.Gray;
            this.duiCheckBoxSample.CheckRectBackColorDisabled = Color.Silver;
            this.duiCheckBoxSample.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            this.duiCheckBoxSample.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            this.duiCheckBoxSample.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            this.duiCheckBoxSample.CheckRectColor = Color.DodgerBlue;
            this.duiCheckBoxSample.CheckRectColorDisabled = Color.Gray;
            this.duiCheckBoxSample.CheckRectWidth = 14;
            this.duiCheckBoxSample.CheckState = CheckState.Unchecked;
            this.duiCheckBoxSample.DesignModeCanResize = false;
            this.duiCheckBoxSample.Font = new Font("SimSun", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.duiCheckBoxSample.InnerPaddingWidth = 2;
            this.duiCheckBoxSample.InnerRectInflate = 3;
            this.duiCheckBoxSample.Location = new Point(0, 0);
            this.duiCheckBoxSample.Name = "duiCheckBoxSample";
            this.duiCheckBoxSample.Size = new Size(21, 18);
            this.duiCheckBoxSample.SpaceBetweenCheckMarkAndText = 3;
            this.duiCheckBoxSample.TextColorDisabled = Color.Gray;
            // 
            // dsCheckAll
            // 
            this.dsCheckAll.CheckAlign = ContentAlignment.MiddleLeft;
            this.dsCheckAll.Checked = true;
            this.dsCheckAll.CheckFlagColor = Color.DodgerBlue;
            this.dsCheckAll.CheckFlagColorDisabled = Color.Gray;
            this.dsCheckAll.CheckRectBackColorDisabled = Color.Silver;
            this.dsCheckAll.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            this.dsCheckAll.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            this.dsCheckAll.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            this.dsCheckAll.CheckRectColor = Color.DodgerBlue;
            this.dsCheckAll.CheckRectColorDisabled = Color.Gray;
            this.dsCheckAll.CheckRectWidth = 14;
            this.dsCheckAll.CheckState = CheckState.Checked;
            this.dsCheckAll.Font = new Font("Microsoft YaHei", 9F);
            this.dsCheckAll.InnerPaddingWidth = 2;
            this.dsCheckAll.InnerRectInflate = 3;
            this.dsCheckAll.Location = new Point(8, 11);
            this.dsCheckAll.Name = "dsCheckAll";
            this.dsCheckAll.Size = new Size(50, 21);
            this.dsCheckAll.SpaceBetweenCheckMarkAndText = 3;
            this.dsCheckAll.TabIndex = 2;
            this.dsCheckAll.Text = "";
            this.dsCheckAll.TextColorDisabled = Color.Gray;
            this.dsCheckAll.TextRenderingHint = TextRenderingHint.SystemDefault;
            this.dsCheckAll.CheckedChanged += new EventHandler(this.dsCheckAll_CheckedChanged);
            this.dsCheckAll.Click += new EventHandler(this.Control_Click);
            // 
            // dsBegin
            // 
            this.dsBegin.AdaptImage = true;
            this.dsBegin.BaseColor = Color.FromArgb(14, 150, 255);
            this.dsBegin.ButtonBorderColor = Color.FromArgb(14, 150, 255);
            this.dsBegin.ButtonBorderWidth = 1;
            this.dsBegin.DialogResult = DialogResult.None;
            this.dsBegin.EffectValue = 0;
            this.dsBegin.Font = new Font("Microsoft YaHei", 10F);
            this.dsBegin.ForeColor = Color.White;
            this.dsBegin.HoverColor = Color.Empty;
            this.dsBegin.HoverImage = null;
            this.dsBegin.IsPureColor = true;
            this.dsBegin.Location = new Point(21, 449);
            this.dsBegin.Name = "dsBegin";
            this.dsBegin.NormalImage = null;
            this.dsBegin.PressColor = Color.Empty;
            this.dsBegin.PressedImage = null;
            this.dsBegin.Radius = 0;
            this.dsBegin.ShowButtonBorder = true;
            this.dsBegin.Size = new Size(343, 37);
            this.dsBegin.TabIndex = 5;
            this.dsBegin.Text = "";
            this.dsBegin.TextAlign = ContentAlignment.MiddleCenter;
            this.dsBegin.TextPadding = 0;
            this.dsBegin.Click += new EventHandler(this.dsBegin_Click);
            // 
            // dsPanelPath
            // 
            this.dsPanelPath.BackColor = Color.Transparent;
            this.dsPanelPath.Borders.AllColor = Color.LightGray;
            this.dsPanelPath.Borders.BottomColor = Color.LightGray;
            this.dsPanelPath.Borders.LeftColor = Color.LightGray;
            this.dsPanelPath.Borders.RightColor = Color.LightGray;
            this.dsPanelPath.Borders.TopColor = Color.LightGray;
            this.dsPanelPath.BorderStyle = BorderStyle.FixedSingle;
            this.dsPanelPath.Controls.Add(this.dsBtnPath);
            this.dsPanelPath.Controls.Add(this.dsTxtPath);
            this.dsPanelPath.Location = new Point(21, 379);
            this.dsPanelPath.Name = "dsPanelPath";
            this.dsPanelPath.RightBottom = ((Image)(resources.GetObject("dsPanelPath.RightBottom")));
            this.dsPanelPath.Size = new Size(343, 39);
            this.dsPanelPath.TabIndex = 6;
            this.dsPanelPath.Text = "";
            // 
            // dsBtnPath
            // 
            this.dsBtnPath.BackgroundImage = ((Image)(resources.GetObject("dsBtnPath.BackgroundImage")));
            this.dsBtnPath.BackgroundImageLayout = ImageLayout.Zoom;
            this.dsBtnPath.Cursor = Cursors.Hand;
            this.dsBtnPath.Image = null;
            this.dsBtnPath.Images = new Image[] { null };
            this.dsBtnPath.Location = new Point(303, 6);
            this.dsBtnPath.Name = "dsBtnPath";
            this.dsBtnPath.Size = new Size(37, 26);
            this.dsBtnPath.TabIndex = 1;
            this.dsBtnPath.Text = "";
            this.dsBtnPath.Click += new EventHandler(this.dsBtnPath_Click);
            // 
            // dsTxtPath
            // 
            this.dsTxtPath.BackColor = Color.White;
            this.dsTxtPath.BitmapCache = false;
            this.dsTxtPath.BorderStyle = BorderStyle.None;
            this.dsTxtPath.Font = new Font("Microsoft YaHei", 10F);
            this.dsTxtPath.Location = new Point(10, 9);
            this.dsTxtPath.Name = "dsTxtPath";
            this.dsTxtPath.Size = new Size(286, 18);
            this.dsTxtPath.TabIndex = 0;
            this.dsTxtPath.Text = "";
            this.dsTxtPath.TransparencyKey = Color.White;
            this.dsTxtPath.WaterFont = new Font("SimSun", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.dsTxtPath.WaterText = "";
            this.dsTxtPath.WaterTextOffset = new Point(0, 0);
            // 
            // dsPanelList
            // 
            this.dsPanelList.BackColor = Color.Transparent;
            this.dsPanelList.Borders.AllColor = Color.LightGray;
            this.dsPanelList.Borders.BottomColor = Color.LightGray;
            this.dsPanelList.Borders.LeftColor = Color.LightGray;
            this.dsPanelList.Borders.RightColor = Color.LightGray;
            this.dsPanelList.Borders.TopColor = Color.LightGray;
            this.dsPanelList.BorderStyle = BorderStyle.FixedSingle;
            this.dsPanelList.Controls.Add(this.cmbSaveType);
            this.dsPanelList.Controls.Add(this.dsklistSearchResult);
            this.dsPanelList.Controls.Add(this.dsPanelVLine);
            this.dsPanelList.Controls.Add(this.dsPanelHLine);
            this.dsPanelList.Controls.Add(this.dsCheckAll);
            this.dsPanelList.Location = new Point(21, 37);
            this.dsPanelList.Name = "dsPanelList";
            this.dsPanelList.RightBottom = ((Image)(resources.GetObject("dsPanelList.RightBottom")));
            this.dsPanelList.Size = new Size(343, 329);
            this.dsPanelList.TabIndex = 7;
            this.dsPanelList.Text = "";
            this.dsPanelList.Click += new EventHandler(this.Control_Click);
            // 
            // cmbSaveType
            // 
            this.cmbSaveType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSaveType.Font = new Font("Microsoft YaHei", 9F);
            this.cmbSaveType.FormattingEnabled = true;
            this.cmbSaveType.Location = new Point(181, 7);
            this.cmbSaveType.Name = "cmbSaveType";
            this.cmbSaveType.Size = new Size(153, 25);
            this.cmbSaveType.TabIndex = 6;
            this.cmbSaveType.TabStop = false;
            this.cmbSaveType.SelectedIndexChanged += new EventHandler(this.cmbSaveType_SelectedIndexChanged);
            // 
            // dsPanelVLine
            // 
            this.dsPanelVLine.BackColor = Color.Transparent;
            this.dsPanelVLine.Borders.AllColor = Color.LightGray;
            this.dsPanelVLine.Borders.BottomColor = Color.LightGray;
            this.dsPanelVLine.Borders.LeftColor = Color.LightGray;
            this.dsPanelVLine.Borders.RightColor = Color.LightGray;
            this.dsPanelVLine.Borders.TopColor = Color.LightGray;
            this.dsPanelVLine.BorderStyle = BorderStyle.FixedSingle;
            this.dsPanelVLine.Location = new Point(88, -62);
            this.dsPanelVLine.Name = "dsPanelVLine";
            this.dsPanelVLine.RightBottom = ((Image)(resources.GetObject("dsPanelVLine.RightBottom")));
            this.dsPanelVLine.Size = new Size(1, 100);
            this.dsPanelVLine.TabIndex = 5;
            this.dsPanelVLine.Text = "";
            // 
            // dsPanelHLine
            // 
            this.dsPanelHLine.BackColor = Color.Transparent;
            this.dsPanelHLine.Borders.AllColor = Color.LightGray;
            this.dsPanelHLine.Borders.BottomColor = Color.LightGray;
            this.dsPanelHLine.Borders.LeftColor = Color.LightGray;
            this.dsPanelHLine.Borders.RightColor = Color.LightGray;
            this.dsPanelHLine.Borders.TopColor = Color.LightGray;
            this.dsPanelHLine.BorderStyle = BorderStyle.FixedSingle;
            this.dsPanelHLine.Location = new Point(-7, 38);
            this.dsPanelHLine.Name = "dsPanelHLine";
            this.dsPanelHLine.RightBottom = ((Image)(resources.GetObject("dsPanelHLine.RightBottom")));
            this.dsPanelHLine.Size = new Size(363, 1);
            this.dsPanelHLine.TabIndex = 3;
            this.dsPanelHLine.Text = "";
            // 
            // dsPanelLoading
            // 
            this.dsPanelLoading.BackColor = Color.Transparent;
            this.dsPanelLoading.BackgroundImage = ((Image)(resources.GetObject("dsPanelLoading.BackgroundImage")));
            this.dsPanelLoading.BackgroundImageLayout = ImageLayout.Zoom;
            this.dsPanelLoading.Location = new Point(-2111, 31);
            this.dsPanelLoading.Name = "dsPanelLoading";
            this.dsPanelLoading.RightBottom = ((Image)(resources.GetObject("dsPanelLoading.RightBottom")));
            this.dsPanelLoading.Size = new Size(391, 472);
            this.dsPanelLoading.TabIndex = 8;
            this.dsPanelLoading.Text = "";
            this.dsPanelLoading.Visible = false;
            // 
            // dsCheckCreateDir
            // 
            this.dsCheckCreateDir.CheckAlign = ContentAlignment.MiddleLeft;
            this.dsCheckCreateDir.Checked = true;
            this.dsCheckCreateDir.CheckFlagColor = Color.FromArgb(93, 151, 2);
            this.dsCheckCreateDir.CheckFlagColorDisabled = Color.Gray;
            this.dsCheckCreateDir.CheckRectBackColorDisabled = Color.Silver;
            this.dsCheckCreateDir.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            this.dsCheckCreateDir.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            this.dsCheckCreateDir.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            this.dsCheckCreateDir.CheckRectColor = Color.DodgerBlue;
            this.dsCheckCreateDir.CheckRectColorDisabled = Color.Gray;
            this.dsCheckCreateDir.CheckRectWidth = 14;
            this.dsCheckCreateDir.CheckState = CheckState.Checked;
            this.dsCheckCreateDir.Font = new Font("Microsoft YaHei", 9F);
            this.dsCheckCreateDir.InnerPaddingWidth = 2;
            this.dsCheckCreateDir.InnerRectInflate = 3;
            this.dsCheckCreateDir.Location = new Point(19, 424);
            this.dsCheckCreateDir.Name = "dsCheckCreateDir";
            this.dsCheckCreateDir.Size = new Size(112, 21);
            this.dsCheckCreateDir.SpaceBetweenCheckMarkAndText = 3;
            this.dsCheckCreateDir.TabIndex = 9;
            this.dsCheckCreateDir.Text = "";
            this.dsCheckCreateDir.TextColorDisabled = Color.Gray;
            this.dsCheckCreateDir.TextRenderingHint = TextRenderingHint.SystemDefault;
            // 
            // BatchDownload
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = ImageLayout.Zoom;
            this.ClientSize = new Size(385, 500);
            this.Controls.Add(this.dsPanelLoading);
            this.Controls.Add(this.dsPanelList);
            this.Controls.Add(this.dsPanelPath);
            this.Controls.Add(this.dsBegin);
            this.Controls.Add(this.dsLblTitle);
            this.Controls.Add(this.dsCheckCreateDir);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "BatchDownload";
            this.ShowIcon = false;
            this.ShowShadow = true;
            this.Text = "";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.BatchDownload_FormClosing);
            this.Load += new EventHandler(this.BatchDownload_Load);
            this.ResizeEnd += new EventHandler(this.BatchDownload_ResizeEnd);
            this.Resize += new EventHandler(this.BatchDownload_ResizeEnd);
            ((ISupportInitialize)(this.dsklistSearchResult)).EndInit();
            this.dsPanelPath.ResumeLayout(false);
            this.dsPanelPath.PerformLayout();
            this.dsPanelList.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
