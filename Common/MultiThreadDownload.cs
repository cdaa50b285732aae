/*
 * Downloads one file by splitting its byte length into contiguous ranges, fetching each range on
 * its own thread into a block file under PubliConfig.TempDir, and concatenating the blocks in
 * index order into the save path. Start probes the URLs for a size, settles the block count and
 * runs ExexRun on a background thread. ExexRun computes the ranges and starts one worker per
 * block, either CurlDown or RestDown as chosen by PubliConfig.CurlDownType, holding back new
 * launches while runThreadNum is at PubliConfig.MaxDownThreadNum. Each worker adds to
 * m_DownloadSize, releases its slot and calls CountFinishedBlock, and the worker that brings
 * mergeThreadNum up to m_ThreadNum runs Next to merge. DownFailed sets Error, Pause and isComplete
 * together, so callers that poll IsComplete also stop on failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Net.Configuration;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using RestSharp;

namespace Common
{
    /// <summary>
    /// Callers construct it with the URLs and save path, call Start once, then poll IsComplete,
    /// Error, DownloadSize and FileSize; the counters and block maps are shared by all worker
    /// threads of one instance.
    /// </summary>
    public class MultiThreadDownload
    {

        /// <summary>
        /// Set only by DownFailed; IsComplete also turns true then, so readers check Error to tell
        /// failure from success.
        /// </summary>
        public bool Error = false;

        /// <summary>
        /// Read as a stop request by the launch loop, by Down, by BlockState.WriteResponse and by
        /// Next; workers check it between 1 KB buffers, so they stop at their next read.
        /// </summary>
        public bool Pause = false;
        //线程数
        private int m_ThreadNum;
        //运行中线程数
        private int runThreadNum;
        //文件大小
        private long m_FileSize = 0;
        //下载URL
        private string[] m_FileUrl;
        //下载URL
        private string url1;
        //文件名
        private string m_FileName;
        //进度
        public string Progress { get; set; }
        //进度2
        public string Progress_Data { get; set; }
        //文件存储路径
        private string m_SavePath;
        //已完成线程数
        private short mergeThreadNum = 0;
        //是否已经下载完成
        private bool isComplete = false;
        //下载文件大小
        private long m_DownloadSize = 0;
        //下载类型
        private int m_DownType;
        //速度
        private double m_Speed;
        //执行方式
        private int m_execType;
        //是否已经合并
        public bool merge = false;
        //重试次数
        private int reryNum = 0;
        //临时文件
        private string tempFile = "";
        //临时文件列表
        private List<string> tempFiles = new List<string>();
        //临时文件字典
        private SortedDictionary<int, string> tmpFiles = new SortedDictionary<int, string>();
        //线程列表
        private Thread[] threadList;
        //临时文件列表
        public List<string> TempFiles { get { return downFailFiles; } }
        //发送失败线程列表
        private List<string> downFailFiles = new List<string>();
        //线程锁
        object lockThread = new object();
        //线程锁
        object lockThread2 = new object();
        //线程锁
        object lockThread3 = new object();
        /// <summary>
        /// Used by Down to pick a probe file name; if the name clashes the FileStream fails and
        /// Down tries again with a new number.
        /// </summary>
        Random rand = new Random();
        //执行下载
        public MultiThreadDownload(int threahNum, string[] fileUrl, string savePath, int Av, double P, int Type)
        {
            // Raises the per-host connection limit so many concurrent range requests to the same
            // server are not queued behind the framework's small default limit.
            ServicePointManager.DefaultConnectionLimit = 1024;
            // Turns on lenient response header parsing for the whole process; see
            // ToggleAllowUnsafeHeaderParsing.
            ToggleAllowUnsafeHeaderParsing(true);
            this.m_ThreadNum = threahNum;
            this.m_FileUrl = fileUrl;
            this.m_SavePath = savePath;
            // Av, P and Type are not interpreted here: they are passed to logging and
            // Curl.DownFile and become part of each block file's name.
            this.m_execType = Av;
            this.m_Speed = P;
            this.m_DownType = Type;//下载类型
            // Logs the thread count as given; Start may still change it.
            log(string.Format("启动下载线程，线程数:{0},文件地址:{1}", threahNum, this.SavePath));
        }

        private void log(String d)
        {
            NewC.SetLog(m_execType, m_Speed, m_DownType, d);
        }

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }
        /// <summary>
        /// Zero until Start reads a positive Content-Length from one of the URLs.
        /// </summary>
        public long FileSize
        {
            get { return m_FileSize; }
        }
        /// <summary>
        /// Grows as workers report bytes; RestDown and CurlDown add a whole block's length only
        /// when it ends, so progress moves in block-sized steps.
        /// </summary>
        public long DownloadSize
        {
            get { return m_DownloadSize; }
        }
        /// <summary>
        /// True on success, on failure with Error set, when the file already existed, and when Next
        /// sees Pause.
        /// </summary>
        public bool IsComplete
        {
            get { return isComplete; }
        }
        public int ThreadNum
        {
            get { return m_ThreadNum; }
        }
        /// <summary>
        /// Used both as the merge target and as the file Start compares by length to skip a
        /// download already done.
        /// </summary>
        public string SavePath
        {
            get { return m_SavePath; }
            set { this.m_SavePath = value; }
        }
        /// <summary>
        /// 执行文件
        /// </summary>
        public void Start()
        {
            log("预处理当前下载任务，获取文件大小");
            // Tries each URL in order until one reports a positive Content-Length; a request that
            // throws is ignored and the next URL is tried.
            foreach (var item in m_FileUrl)
            {
                try
                {
                    // url1 is set before the request, so when the loop breaks it holds the URL
                    // that gave the size, and every worker downloads from it.
                    url1 = item;
                    //流
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(item);
                    //文件大小
                    req.Referer = "http://games.example/play/ZJlu/3.html";
                    req.Headers.Add("Accept-Encoding", "gzip,deflate");
                    req.UserAgent = " Mozilla/5.0 (Linux; U; Android 2.3.6; en-us; Nexus S Build/GRK39F) AppleWebKit/533.1 (KHTML, like Gecko) Version/4.0 Mobile Safari/533.1";
                    // Only the headers are needed: the response is closed right after
                    // ContentLength is read, and ContentLength is -1 when the server sends none,
                    // which counts as no size.
                    HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                    m_FileSize = response.ContentLength;
                    req.Abort();
                    response.Close();

                    // A file at the save path with exactly this length marks the job finished
                    // without downloading or merging.
                    FileInfo LocalInfo = new FileInfo(m_SavePath);
                    if (LocalInfo.Exists && LocalInfo.Length == m_FileSize)
                    {
                        log("文件已经存在，不进行下载");
                        m_DownloadSize = m_FileSize;
                        isComplete = true;
                        return;
                    }
                    if (m_FileSize > 0)
                    {
                        log(String.Format("下载文件地址:{0},文件大小:{1}", item, m_FileSize));
                        break;
                    }

                }
                catch { }
            }
            // When no URL gives a size, the job fails instead of fetching empty ranges.
            if (m_FileSize <= 0)
            {
                DownFailed();
                return;
            }

            // A thread count of zero means derive it from the block size PubliConfig.DLength in
            // megabytes. Example with DLength 5: a 12 MiB file gives 12582912 / 5242880 = 2, plus
            // 1, so 3 blocks.
            if (m_ThreadNum == 0)
            {

                m_ThreadNum = (int)(m_FileSize / (PubliConfig.DLength * 1024 * 1024)) + 1;
                log(String.Format("未指定分块大小,单块{0}M,根据分块大小计算线程数：{1}", PubliConfig.DLength, m_ThreadNum));
            }

            // Any requested or derived count below ten is raised to ten, so even a small file is
            // split into ten ranges.
            if (m_ThreadNum < 10) m_ThreadNum = 10;
            threadList = new Thread[m_ThreadNum];
            // ExexRun runs on its own thread so Start returns at once; progress is then read
            // through the properties.
            new Thread(new ThreadStart(ExexRun)).Start();
        }

        private void ExexRun()
        {

            // Copies PubliConfig.CurlSSLPath into the temp folder as curl-ca-bundle.crt when no
            // copy is there yet; copy errors are ignored.
            try
            {
                //复制curlssl证书
                string destPath = string.Format(@"{0}\curl-ca-bundle.crt", PubliConfig.TempDir);
                if (!File.Exists(destPath))
                {
                    File.Copy(PubliConfig.CurlSSLPath, destPath, true);
                }
            }
            catch
            {
            }
            //每个线程的密度
            int threadDensity = (int)(m_FileSize / m_ThreadNum);
            // Every block gets threadDensity bytes and the last one also gets the remainder.
            // Example: 1003 bytes over 10 threads gives density 100 and remainder 3, so block 0 is
            // 0-99 and block 9 is 900-1002.
            long remainder = m_FileSize % m_ThreadNum;


            // Block file names depend only on these settings and the block index, so a rerun with
            // the same settings finds the same block files and RestDown can skip blocks already
            // complete.
            string logBlock = String.Format("URL执行方式：{0},进度图：{1},列表模式：{2}", m_execType, m_Speed, m_DownType);
            for (int i = 0; i < m_ThreadNum; i++)
            {
                List<long> pand = new List<long>();
                // Ranges are inclusive at both ends, as in the HTTP Range header; the (long) cast
                // makes i * threadDensity a long multiplication, so large files do not overflow
                // int.
                pand.Add((long)i * threadDensity);
                if ((remainder != 0) && (m_ThreadNum - 1 == i))
                    pand.Add((long)i * threadDensity + threadDensity + remainder - 1);
                else
                    pand.Add((long)i * threadDensity + threadDensity - 1);
                string pp = PubliConfig.TempDir;
                string tempFile = string.Format(@"{0}\{1}", pp, logBlock + "文件块" + i.ToString());
                // tempFiles lists files to delete after merging, while tmpFiles maps each block
                // index to the file Next merges, in index order.
                tempFiles.Add(tempFile);
                tmpFiles.Add(i, tempFile);
                long[] numArrary = { pand[0], pand[1] };


                if (PubliConfig.CurlDownType)
                    threadList[i] = new Thread(new ParameterizedThreadStart(CurlDown));
                else
                    threadList[i] = new Thread(new ParameterizedThreadStart(RestDown));
                // The name carries the block index; CurlDown and RestDown parse it back to find
                // their entry in tmpFiles.
                threadList[i].Name = i.ToString();
                //这个发送参数里，有开始和结束的索引
                threadList[i].Start(numArrary);



                // The thread for block i is already running; this wait holds back the next launch
                // while runThreadNum is at or above PubliConfig.MaxDownThreadNum.
                while (true)
                {
                    if (this.runThreadNum < PubliConfig.MaxDownThreadNum) { break; }
                    // On pause, blocks never launched are counted as finished so mergeThreadNum
                    // can still reach m_ThreadNum. Example: pausing while i is 3 of 10 adds 6, for
                    // blocks 4 to 9.
                    if (this.Pause)
                    {
                        lock (lockThread)
                        {
                            this.mergeThreadNum += (short)(m_ThreadNum - i - 1);
                        }
                        return;//如果程序标记为暂停则提前退出
                    }
                    Thread.Sleep(50);
                }
                //线程加锁计数
                lock (lockThread2)
                {
                    this.runThreadNum++;

                }
                Thread.Sleep(10);
            }
        }
        /// <summary>
        /// 给请求头集合设置自定义头
        /// </summary>
        /// <param name="header"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void SetHeaderValue(WebHeaderCollection header, string name, string value)
        {
            // Writes straight into the non-public InnerCollection NameValueCollection found by
            // reflection rather than through WebHeaderCollection's own setters; nothing is set
            // when that property is not found.
            var property = typeof(WebHeaderCollection).GetProperty(
            "InnerCollection",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (property != null)
            {
                var collection = property.GetValue(header, null) as System.Collections.Specialized.NameValueCollection;
                collection[name] = value;
            }
        }
        /// <summary>
        /// 设置自定义请求头开关。
        /// </summary>
        /// <param name="enable">true打开，false关闭。</param>
        /// <returns>状态值。</returns>
        public static bool ToggleAllowUnsafeHeaderParsing(bool enable)
        {
            // Reaches the internal SettingsSectionInternal object by reflection and sets its
            // useUnsafeHeaderParsing field, the switch behind the useUnsafeHeaderParsing
            // configuration setting; the change affects every request in the process.
            Assembly assembly = Assembly.GetAssembly(typeof(SettingsSection));
            if (assembly != null)
            {
                //获取SettingsSectionInternal类
                Type settings = assembly.GetType("System.Net.Configuration.SettingsSectionInternal");
                if (settings != null)
                {
                    //获取settings属性
                    object section = settings.InvokeMember("Section",
                       BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetProperty, null, null, new object[] { });
                    if (section != null)
                    {
                        //获取useUnsafeheaderparsing字段
                        FieldInfo useUnsafeHeaderParsing = settings.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (useUnsafeHeaderParsing != null)
                        {
                            useUnsafeHeaderParsing.SetValue(section, enable);
                            return true;
                        }
                    }
                }
            }
            // False when the assembly, the internal type, the Section value or the field cannot be
            // found, meaning nothing was changed.
            return false;
        }

        /// <summary>
        /// 多线程下载文件
        /// </summary>
        /// <param name="o">开始和结束位置</param>
        private void Down(object o)
        {
            // Counts bytes this attempt added to m_DownloadSize so the catch can take them back
            // out.
            int readThisTry = 0;
            string pp = PubliConfig.TempDir;
            string tempFile = string.Format(@"{0}\{1}", pp, Thread.CurrentThread.Name);//返回线程名如 0 1 2 3 4 
            //判断是否失败
            if (reryNum > 3)
            {
                log("线程失败,改用Curl下载");
                CurlDown(o);
            }
            else
            {
                string probeDir = PubliConfig.TempDir + "\\" + "temp";
                if (!Directory.Exists(probeDir)) Directory.CreateDirectory(probeDir);
                FileStream percentFile;
                string probeFile = "";
                // Loops until a randomly named file can be created in TempDir\temp, sleeping 100
                // ms after each failure; the file is closed and deleted right after.
                while (true)
                {
                    try
                    {
                        probeFile = probeDir + "\\" + rand.NextDouble().ToString();
                        percentFile = new FileStream(probeFile, FileMode.Create);
                    }
                    catch
                    {
                        Thread.Sleep(100);
                        continue;
                    }
                    break;
                }
                Stream streamIn = null;
                Stream streamOut = null;
                long[] numArrary = o as long[];
                log(string.Format("block:({0}-{1})", numArrary[0], numArrary[1]));
                try
                {

                    if (!Directory.Exists(pp))
                        Directory.CreateDirectory(pp);
                    percentFile.Close();
                    try
                    {
                        File.Delete(probeFile);
                    }
                    catch { }
                    // An existing block file means a download that is being resumed.
                    if (!File.Exists(tempFile))
                        percentFile = new FileStream(tempFile, FileMode.Create);
                    else
                    {
                        percentFile = new FileStream(tempFile, FileMode.Append);
                        // A file whose length matches the inclusive range is complete: its bytes
                        // count as downloaded and no request is made. Example: range 100-199 needs
                        // 100 bytes, and 100 - 1 equals 199 - 100.
                        if (percentFile.Length - 1 == (numArrary[1] - numArrary[0]))
                        {
                            lock (lockThread3)
                            {
                                m_DownloadSize += percentFile.Length;//记录已下载的大小
                            }
                            log("已下载，无需下载");
                            percentFile.Close();
                            return;
                        }
                        else
                        {
                            //这里从断点下载时，确定下载开始的位置
                            numArrary[0] += percentFile.Length;
                            // The start has just been moved past the bytes on disk, e.g. range
                            // 100-199 with 40 bytes saved now requests 140-199, and the saved
                            // bytes count as downloaded.
                            lock (lockThread3)
                            {
                                m_DownloadSize += percentFile.Length;//记录已下载的大小
                            }
                        }
                    }
                    log(string.Format("执行下载url:{0},存储路径{1}", url1, tempFile));
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url1);
                    req.Method = "GET";
                    req.Referer = "http://games.example/play/ZJlu/3.html";
                    req.Accept = "image/webp,*/*;q=0.8";
                    req.ReadWriteTimeout = 120000;// 120s
                    req.Headers.Set("Cache-Control", "no-cache");
                    req.UserAgent = " Mozilla/5.0 (Linux; U; Android 2.3.6; en-us; Nexus S Build/GRK39F) AppleWebKit/533.1 (KHTML, like Gecko) Version/4.0 Mobile Safari/533.1";
                    req.CookieContainer = new CookieContainer();
                    //断点续传,只是修改Range传入的参数设定
                    req.AddRange(numArrary[0], numArrary[1]);
                    using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
                    {
                        using (Stream streamIn2 = res.GetResponseStream())
                        {
                            int writeLen = 1024;
                            byte[] writeByte = new byte[writeLen];

                            // Reads 1 KB at a time; the first read happens before the loop, so
                            // each pass writes the previous buffer and then reads the next.
                            int readLen = streamIn2.Read(writeByte, 0, writeLen);

                            while (readLen > 0)
                            {
                                if (this.Pause)
                                {
                                    streamIn2.Close();
                                    percentFile.Close();
                                    res.Close();
                                    req.Abort();
                                    return;//如果程序标记为暂停则提前退出
                                }
                                percentFile.Write(writeByte, 0, readLen);
                                readLen = streamIn2.Read(writeByte, 0, writeLen);
                                // Adds the length of the read just made, before that buffer is
                                // written on the next pass; the final read of 0 adds nothing.
                                lock (lockThread3)
                                {
                                    m_DownloadSize += readLen;//记录已下载的大小
                                }
                                readThisTry += readLen;
                            }
                        }
                        percentFile.Close();
                        req.Abort();
                    }
                    // Success only when the file now holds the whole range; otherwise it logs and
                    // leaves through the finally without retrying here.
                    FileInfo block = new FileInfo(tempFile);
                    if (block.Exists && block.Length - 1 == (numArrary[1] - numArrary[0]))
                    {
                        return;
                    }
                    else
                    {
                        log("下载错误重试");
                    }
                }
                catch (Exception ex)
                {
                    // Takes this attempt's bytes back out of progress, records a failure in
                    // reryNum and hands the block to CurlDown.
                    lock (lockThread3)
                    {
                        m_DownloadSize -= readThisTry;
                    }
                    percentFile.Close();
                    log(String.Format("下载出错重试5次,当前已重试{0}次", ex.Message, ++reryNum));
                    CurlDown(o);
                    log("下载重试当前线程个数");
                }
                finally
                {

                    // Every exit from the try, including the early returns for a complete block
                    // and for Pause, releases a running slot and counts the block as finished.
                    log(String.Format("执行完成一次{0}", (runThreadNum - 1)));

                    lock (lockThread2)
                    {
                        runThreadNum--;
                    }
                    bool last = CountFinishedBlock();
                    if (streamIn != null) streamIn.Dispose();
                    if (streamOut != null) streamOut.Dispose();

                    log(String.Format("执行完成个数{0}", this.mergeThreadNum));

                    if (last)
                    {
                        Next();
                    }
                }
            }
        }


        /// <summary>
        /// Counts a finished block; true for the last one. Counting and comparing under one lock
        /// lets only the last worker merge.
        /// </summary>
        private bool CountFinishedBlock()
        {
            lock (lockThread)
            {
                // Example with 10 blocks: the ninth call returns false and the tenth returns true;
                // any later call returns false because the count has passed m_ThreadNum.
                return ++this.mergeThreadNum == this.m_ThreadNum;
            }
        }

        private void CurlDown(object o)
        {
            try
            {
                long[] numArrary = o as long[];
                string pp = PubliConfig.TempDir;
                // Finds the block file by the index in the thread name, so it must run on a thread
                // ExexRun named.
                string tempFile = this.tmpFiles[Convert.ToInt32(Thread.CurrentThread.Name)];
                string finishPath = "";
               
                log(String.Format("线程,名字{0}地址范围({1}-{2}),目的地址{3}", Thread.CurrentThread.Name, numArrary[0], numArrary[1], tempFile));
                // Curl.DownFile reports in finishPath where the block ended up; a false result
                // fails the whole job through DownFailed, but the code below still runs and the
                // block is still counted.
                if (Curl.DownFile(url1, tempFile, numArrary, m_execType, m_Speed, m_DownType, out finishPath, this.tempFile))
                { }
                else
                {
                    DownFailed();
                }
                // When the block landed in another file, that file is queued for deletion and
                // replaces the entry Next merges.
                if (finishPath != tempFile)
                {
                    tempFiles.Add(finishPath);
                    tmpFiles[Convert.ToInt32(Thread.CurrentThread.Name)] = finishPath;
                }
                lock (lockThread3)
                {
                    // Adds the full inclusive range length, e.g. 900-1002 adds 103.
                    m_DownloadSize += numArrary[1] - numArrary[0] + 1;//记录已下载的大小
                }
            }
            catch
            {
            }
            finally
            {

                // Runs whether DownFile succeeded, failed or threw, so each CurlDown call releases
                // one slot and counts one block.
                log(String.Format("执行完成一次{0}", (runThreadNum - 1)));

                lock (lockThread2)
                {
                    runThreadNum--;
                }
                bool last = CountFinishedBlock();
                log(String.Format("执行完成个数{0}", this.mergeThreadNum));

                if (last)
                {
                    Next();
                }
            }


        }

        /// <summary>
        /// 使用RestSharp分块下载,失败时重试
        /// </summary>
        /// <param name="o">开始和结束位置</param>
        private void RestDown(object o)
        {
            // finished tells the finally block whether this block should count toward completion.
            // A block that runs out of retries never counts; it fails the job instead.
            bool finished = false;
            // Shared by incomplete transfers and exceptions; each check is retryCount++ < 100, so
            // the first attempt is followed by at most 100 retries.
            int retryCount = 0;
            long[] numArrary = o as long[];
            while (true)
            {
                try
                {
                    // A fresh BlockState per attempt carries the target file and the owner whose
                    // Pause flag the response writer reads.
                    BlockState state = new BlockState();
                    state.Owner = this;
                    string pp = PubliConfig.TempDir;
                    state.tmpFileBlock = tmpFiles[Convert.ToInt32(Thread.CurrentThread.Name)];
                    FileInfo blockInfo = new FileInfo(state.tmpFileBlock);
                    // A block file already as long as the range counts as done without a request,
                    // which is how reruns resume.
                    if (blockInfo.Exists && blockInfo.Length - 1 == numArrary[1] - numArrary[0])
                    {
                        finished = true;
                        break;
                    }
                    string startPath = state.tmpFileBlock;
                    log(String.Format("线程,名字{0}地址范围({1}-{2}),目的地址{3}", Thread.CurrentThread.Name, numArrary[0], numArrary[1], state.tmpFileBlock));
                    RestClient client = new RestClient(url1);
                    // RestSharp timeouts are in milliseconds: 15 seconds for the request and for
                    // reads.
                    client.ReadWriteTimeout = 15000;
                    client.Timeout = 15000;
                    RestRequest request = new RestRequest(Method.GET);
                    request.AddHeader("Referer", "http://games.example/play/ZJlu/3.html");
                    request.AddHeader("Accept", "*/*");
                    // Asks for the inclusive byte range, e.g. bytes=900-1002 for the last block in
                    // the 1003-byte example.
                    request.AddHeader("Range", string.Format("bytes={0}-{1}", numArrary[0], numArrary[1]));
                    request.AddHeader("User-Agent", " Mozilla/5.0 (Linux; U; Android 2.3.6; en-us; Nexus S Build/GRK39F) AppleWebKit/533.1 (KHTML, like Gecko) Version/4.0 Mobile Safari/533.1");
                    // The body is streamed into the block file by state.WriteResponse rather than
                    // buffered in the response.
                    request.ResponseWriter = new Action<Stream>(state.WriteResponse);
                    // The response is not inspected; success is judged only by the block file's
                    // length afterwards.
                    client.Execute(request);
                    FileInfo doneInfo = new FileInfo(state.tmpFileBlock);
                    bool incomplete = !doneInfo.Exists || doneInfo.Length - 1 != numArrary[1] - numArrary[0];
                    // Waits one second and tries again while retries remain; the log says whether
                    // the file is missing or has the wrong length.
                    if (incomplete && retryCount++ < 100)
                    {
                        if (!doneInfo.Exists)
                        {
                            log(String.Format("文件块不存在,第{0}次重试", retryCount));
                        }
                        else
                        {
                            log(String.Format("文件块大小不一致,应为{0},实际为{1},第{2}次重试", numArrary[1] - numArrary[0], doneInfo.Length, retryCount));
                        }
                        Thread.Sleep(1000);
                        continue;
                    }
                    // Still incomplete after the last retry: the job fails.
                    if (incomplete)
                    {
                        DownFailed();
                        break;
                    }
                    if (startPath != state.tmpFileBlock)
                    {
                        tempFiles.Add(startPath);
                        tmpFiles[Convert.ToInt32(Thread.CurrentThread.Name)] = startPath;
                    }
                    finished = true;
                }
                catch (Exception ex)
                {
                    // Exceptions use the same counter; continue in the catch skips the trailing
                    // break, and the finally does nothing because finished is still false.
                    log(String.Format("文件块下载出错:{0},当前已重试{1}次", ex.Message, retryCount));
                    if (retryCount++ < 100)
                    {
                        log(String.Format("重新下载文件块:{0}", ex.Message));
                        continue;
                    }
                    DownFailed();
                }
                finally
                {
                    // Only a finished block adds its full range length, e.g. 100 bytes for 0-99,
                    // releases its slot and may start the merge.
                    if (finished)
                    {
                        lock (lockThread3)
                        {
                            m_DownloadSize += numArrary[1] - numArrary[0] + 1;//记录已下载的大小
                        }
                        log(String.Format("执行完成一次{0}", (runThreadNum - 1)));

                        lock (lockThread2)
                        {
                            runThreadNum--;
                        }
                        bool last = CountFinishedBlock();
                        log(String.Format("执行完成个数{0}", this.mergeThreadNum));

                        if (last)
                        {
                            Next();
                        }
                    }
                }
                // Reached after success or after giving up; the continue statements above skip it
                // to start another attempt.
                break;
            }
        }

        /// <summary>
        /// 合并块文件
        /// </summary>
        private void Next()
        {
            // Allows five merge attempts two seconds apart before failing the job.
            int reryNum2 = 0;
            while (true)
            {
                try
                {
                    // A paused job is marked complete without merging, so IsComplete alone does
                    // not mean the output file exists.
                    if (this.Pause)
                    {
                        isComplete = true;
                        break;
                    }
                    log("合并文件块");
                    // merge is public and is set before the wait, so observers can see that
                    // merging has begun.
                    this.merge = true;
                    Thread.Sleep(2000);
                    // FileMode.Create truncates any existing output, so a retry rewrites the file
                    // from the first block.
                    Stream streamOut = new FileStream(m_SavePath, FileMode.Create);
                    using (BinaryWriter writer = new BinaryWriter(streamOut))
                    {
                        // SortedDictionary keys enumerate in ascending block order, which puts the
                        // ranges back in file order.
                        foreach (int i in tmpFiles.Keys)
                        {
                            using (FileStream fs = new FileStream(tmpFiles[i], FileMode.Open))
                            {
                                using (BinaryReader reader = new BinaryReader(fs))
                                {
                                    // Each block is read whole into memory, and the (int) cast
                                    // limits a block to int.MaxValue bytes.
                                    writer.Write(reader.ReadBytes((int)fs.Length));
                                }
                            }
                        }
                        // Deletes every file in tempFiles, including replacement block paths added
                        // by CurlDown and RestDown; a failed delete is ignored and that file stays
                        // on disk.
                        foreach (string tmpFileItem in tempFiles)
                        {
                            try
                            {
                                File.Delete(tmpFileItem);
                            }
                            catch
                            {
                            }
                        }
                    }
                    isComplete = true;
                    log("文件块合并完成");
                    break;
                }
                catch (Exception ex)
                {
                    log(String.Format("文件块合并出错重试5次,当前{1}次,{0}", ex.Message, (reryNum2 + 1)));
                    Thread.Sleep(2000);
                    reryNum2++;
                    if (reryNum2 < 5)
                        continue;
                    else
                    {
                        DownFailed();
                        return;
                    }
                }
                finally
                {
                    try
                    {
                        if (File.Exists(tempFile))
                        {
                            File.Delete(tempFile);
                        }
                    }
                    catch
                    {
                    }


                }
            }
        }
        /// <summary>
        /// 最终下载失败退出程序
        /// </summary>
        private void DownFailed()
        {
            // Setting Pause stops running workers and the launch loop, and isComplete lets pollers
            // finish; block files are not deleted, so a later run with the same settings can reuse
            // complete blocks.
            log("下载失败,退出程序");
            Error = true;

            Pause = true;
            isComplete = true;
        }

        /// <summary>
        /// Holds what one RestSharp attempt needs inside its ResponseWriter callback: the block
        /// file path and the owning downloader for its Pause flag.
        /// </summary>
        private sealed class BlockState
        {
            public string tmpFileBlock;
            public MultiThreadDownload Owner;

            /// <summary>
            /// 将响应流写入文件块,按设置限速
            /// </summary>
            internal void WriteResponse(Stream stream)
            {
                // A pause before writing closes the stream and leaves any existing block file as
                // it was.
                if (Owner.Pause)
                {
                    stream.Close();
                }
                else
                {
                    int bufferLen = 1024;
                    byte[] buffer = new byte[bufferLen];
                    int readLen = stream.Read(buffer, 0, bufferLen);
                    // FileMode.Create truncates, so each attempt rewrites the block from the range
                    // start and partial data from an earlier try is discarded.
                    using (FileStream blockFile = new FileStream(tmpFileBlock, FileMode.Create))
                    {
                        while (readLen > 0)
                        {
                            if (Owner.Pause)
                            {
                                stream.Close();
                                blockFile.Close();
                                return;//如果程序标记为暂停则提前退出
                            }
                            // Throttle shared by all writers: PubliConfig.downTime holds the
                            // current second as yyyyMMddHHmmss and downLength the bytes written in
                            // it; with speedMode on and the total past maxSpeed megabytes, the
                            // writer sleeps in 100 ms steps until the second changes. Example:
                            // maxSpeed 2 allows about 2097152 bytes per second across all threads.
                            while (true)
                            {
                                string now = DateTime.Now.ToString("yyyyMMddHHmmss");
                                if (PubliConfig.downTime != now)
                                {
                                    PubliConfig.downTime = now;
                                    PubliConfig.downLength = 0;
                                }
                                if (!(PubliConfig.downLength > PubliConfig.maxSpeed * 1024f * 1024f && PubliConfig.speedMode))
                                {
                                    break;
                                }
                                Thread.Sleep(100);
                            }
                            // Counts this buffer toward the current second's total before writing
                            // it to the block file.
                            PubliConfig.downLength += readLen;
                            blockFile.Write(buffer, 0, readLen);
                            readLen = stream.Read(buffer, 0, bufferLen);
                        }
                    }
                }
            }
        }

    }
}
