/*
 * Downloads one video file over HTTP in byte ranges and joins the pieces into the save path. Start
 * runs GetDownFilePath on a new thread. That method probes the links for a length, then either
 * calls downLoad once for the whole file or cuts it into parts of about PubliConfig.DDurlsLength
 * MiB, calls downLoad for each part and merges the part files. downLoad cuts its range into pieces
 * of about 2 MiB and hands them one after another to DownLoadFileThread. Each downLoad call resets
 * DownSuccess, threadNum, DownLoadFileList and mergeToFilePath, so calls must not overlap. Callers
 * poll IsComplete, Error and DownloadSize, and set Pause to stop the loops.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using System.Net;
using System.Net.Sockets;

using System.Threading;
using System.Windows.Forms;
using System.Collections.Specialized;
using Mode;

namespace Common
{
    public class NewMultiThreadDownload
    {
        /// <summary>
        /// 随机数
        /// </summary>
        private Random m_random = new Random();
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 下载文件的大小
        /// </summary>
        public long FileSize { get { return _downFileSize; } }
        /// <summary>
        /// 当前已下载大小
        /// </summary>
        public long DownloadSize { get { return downloadFileSize; } }
        /// <summary>
        /// 是否下载完成
        /// </summary>
        public bool IsComplete { get { return _IsComplete; } }
        /// <summary>
        /// 是否停止下载了
        /// </summary>
        public bool IsStop { get { return isStop; } }
        /// <summary>
        /// 出现错误
        /// </summary>
        public bool Error;
        /// <summary>
        /// 线程数量
        /// </summary>
        public int ThreadNum { get { return threadNum; } }
        /// <summary>
        /// 文件保存地址
        /// </summary>
        public string SavePath { get { return savePath; } set { savePath = value; } }
        /// <summary>
        /// 吧视频信息
        /// </summary>
        public Mode.BilibiliPInfo Pinfo = new BilibiliPInfo();
        /// <summary>
        /// 当前P数
        /// </summary>
        private int nowDurls = 0;
        /// <summary>
        /// 视频ID
        /// </summary>
        private int _CID = 0;
        /// <summary>
        /// 线程数量
        /// </summary>
        private int threadNum = 0;
        /// <summary>
        /// 正在下载的分块数量
        /// </summary>
        private int currentThreadNum_Live;
        /// <summary>
        /// 是否暂停下载
        /// </summary>
        public bool Pause = false;
        /// <summary>
        /// 保存文件的路径
        /// </summary>
        private string mergeToFilePath;
        /// <summary>
        /// 保存文件的路径
        /// </summary>
        private string savePath;
        /// <summary>
        /// 下载使用的链接
        /// </summary>
        private string[] fileUrl;
        /// <summary>
        /// 已下载大小
        /// </summary>
        private long downloadFileSize;
        /// <summary>
        /// 下载完成了
        /// </summary>
        private bool _IsComplete = false;
        /// <summary>
        /// 已完成的分块数量
        /// </summary>
        private short DownSuccess;
        /// <summary>
        /// 下载使用的链接
        /// </summary>
        private string DownLoadUrl;
        /// <summary>
        /// 文件总长度
        /// </summary>
        private long _downFileSize = 0;
        /// <summary>
        /// 停止下载
        /// </summary>
        private bool isStop;
        /// <summary>
        /// 文件类型
        /// </summary>
        private string content_type = "";

        /// <summary>
        /// Paths of the piece files written by the current downLoad call, in the order the pieces
        /// finished. MegerFile joins this list by default, so its order decides the byte order of
        /// the output. Pieces run one after another, so finish order equals range order.
        /// </summary>
        private List<string> DownLoadFileList = new List<string>();

        /// <summary>
        /// 完成合并
        /// </summary>
        public bool merge = false;
        /// <summary>
        /// 设置header的Value值
        /// </summary>
        /// <param name="header"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void SetHeaderValue(WebHeaderCollection header, string name, string value)
        {
            // WebHeaderCollection.Add rejects some header names, such as Connection. Writing into
            // its non-public InnerCollection by reflection sets the value without that check. If
            // the runtime has no such property, the call does nothing.
            var property = typeof(WebHeaderCollection).GetProperty("InnerCollection",
                BindingFlags.Instance | BindingFlags.NonPublic);
            if (property != null)
            {
                var collection = property.GetValue(header, null) as NameValueCollection;
                // The NameValueCollection indexer replaces any existing value for the name instead
                // of appending one.
                collection[name] = value;
            }
        }
        /// <summary>
        /// 初始化下载
        /// </summary>
        /// <param name="fileUrl">文件链接</param>
        /// <param name="threahNum">下载线程数量</param>
        /// <param name="savePath">文件保存目录</param>
        /// <param name="cID">视频ID</param>
        public NewMultiThreadDownload(int threahNum, string[] fileUrl, string savePath, int cID, int NowDurls, Mode.BilibiliPInfo PInfo)
        {
            // nowDurls is the 1-based index into the Durls list used when links are fetched again.
            // A 0 is mapped to 1 so that the index nowDurls - 1 stays at least 0.
            this.Pinfo = PInfo;
            nowDurls = NowDurls == 0 ? 1 : NowDurls;
            _CID = cID;
            threahNum = 0;
            // Process-wide setting that raises the number of concurrent connections per host for
            // service points created afterwards.
            System.Net.ServicePointManager.DefaultConnectionLimit = 1024;
            this.threadNum = threahNum;
            this.fileUrl = fileUrl;
            this.savePath = savePath;
        }
        /// <summary>
        ///  开始下载
        /// </summary>
        public void Start()
        {
            // Runs the whole download off the calling thread. Start returns at once, and progress
            // is read through IsComplete, Error and DownloadSize.
            Thread Down_FileThread = new Thread(GetDownFilePath);
            Down_FileThread.Start();
        }
        /// <summary>
        /// 获取下载文件的路径列表
        /// </summary>
        private void GetDownFilePath()
        {
            // Each link is probed in turn with a GET whose body is never read. The request is
            // aborted after the headers, keeping only ContentLength and Content-Type. The first
            // link reporting a positive length ends the loop and stays in DownLoadUrl.
            foreach (string item in fileUrl)
            {
                try
                {
                    content_type = "";
                    DownLoadUrl = item;
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(item);
                    request.Referer = "https://www.bilibili.com";
                    
                    request.Headers.Add("Origin", "https://www.bilibili.com");
                    request.Headers.Add("DNT", "1");
                    // A new random GUID is sent in this header on every probe.
                    request.Headers.Add("x-bilibili-key-real-ip", Guid.NewGuid().ToString());
                    request.Accept = "*/*";
                    request.UserAgent = "AppleCoreMedia/1.0.0.18D52 (iPhone; U; CPU OS 14_3 like Mac OS X; zh_cn)";
                    // Connection cannot be set through Headers.Add, hence the reflection helper.
                    SetHeaderValue(request.Headers, "Connection", "keep-alive");
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    _downFileSize = response.ContentLength;
                    // Kept so each piece request can send the same Content-Type header.
                    content_type = response.Headers["Content-Type"];
                    request.Abort();
                    response.Close();

                    FileInfo mergeToLocation_FileInfo = new FileInfo(savePath);
                    
                    //文件已经存在，并且文件尺寸相同
                    if (mergeToLocation_FileInfo.Exists)
                        if (mergeToLocation_FileInfo.Length == _downFileSize)
                        {
                            // A file at savePath that already has the reported length counts as
                            // done. Progress is set to the full size and no bytes are fetched.
                            downloadFileSize = _downFileSize;
                            _IsComplete = true;
                            return;
                        }
                    if (_downFileSize > 0)
                        break;
                }
                catch (Exception Ex)
                {
                    // A failing link is only logged; the loop moves on to the next link.
                    Console.WriteLine(Ex.Message);
                }
            }
            // When no link gives a length, the download fails instead of fetching nothing.
            if (_downFileSize <= 0)
            {
                haidnlerrorstatus();
                return;
            }
            //如果不大于设定大小直接下载
            if (_downFileSize / 1024 / 1024 <= PubliConfig.DDurlsLength)
            {
                // The whole file is fetched as one range straight into savePath. downLoad splits
                // it into pieces and merges them there.
                downLoad(DownLoadUrl, new long[] { 0, _downFileSize }, savePath);
                // A paused download is not complete; a failed one was marked so already.
                if (!Pause) _IsComplete = true;
            }
            else
            {
                // Part count. For example, 26,214,400 bytes with a limit of 10 gives 26,214,400 /
                // 10,485,760 = 2.5, truncated to 2, plus 1, so 3 parts.
                int filepartnum= (int)(_downFileSize / (PubliConfig.DDurlsLength * 1024d * 1024d))+1;
                string taskdir = Application.StartupPath + "\\TemporaryDir\\";

                if (!Directory.Exists(taskdir)) Directory.CreateDirectory(taskdir);

                List<string> filelist = new List<string>();

                //下载视频
                string filesavepath = "";
                // Parts are handled in order. Each part repeats its while loop until it is found
                // complete on disk or downLoad returns without throwing.
                for (int filepartindex = 0; filepartindex < filepartnum; filepartindex++)
                    while (true)
                    {
                        try
                        {
                            long[] SectionList = new long[2];

                            // Part files are named from the video ID and part index in
                            // TemporaryDir, so a rerun for the same ID finds parts left from
                            // before.
                            filesavepath = String.Format("{0}{1}", taskdir, _CID + "_" + filepartindex.ToString());

                            // Pathexists returns true when the file cannot be opened exclusively.
                            // In that case a random four-digit suffix and .liveTemp are appended
                            // to get a fresh name.
                            if (Pathexists(filesavepath))
                            {
                                filesavepath = filesavepath +  m_random.NextDouble().ToString().Substring(2, 4) + ".liveTemp";
                            }

                            // The list holds each part path once, in part order, and is what the
                            // final merge joins.
                            if (!filelist.Contains(filesavepath))
                            {
                                filelist.Add(filesavepath);
                            }

                            // The remainder goes to the last part. With 26,214,400 bytes and 3
                            // parts, the slice is 8,738,133 with remainder 1. That gives
                            // 0–8,738,133, 8,738,133–17,476,266 and 17,476,266–26,214,400.
                            long videoslicelen = _downFileSize / filepartnum;
                            long videosliceMOD = _downFileSize % filepartnum;
                            List<long> Sections = new List<long>();
                            Sections.Add(filepartindex * videoslicelen);
                            if (videosliceMOD != 0 && filepartnum - 1 == filepartindex)
                                Sections.Add(filepartindex * videoslicelen + videoslicelen + videosliceMOD);//如果取整有余数则将剩余部分全部加到最后一个文件分块中
                            else
                                Sections.Add(filepartindex * videoslicelen + videoslicelen);
                            SectionList = new long[] { Sections[0], Sections[1] };

                            //如果文件存在并且文件大小合格
                            if (File.Exists(filesavepath) && new FileInfo(filesavepath).Length == SectionList[1] - SectionList[0])
                            {
                                downloadFileSize += SectionList[1] - SectionList[0] + 1;
                                break;
                            }
                            else
                            {
                                //如果不是第一个文件块则需要再请求一次下载地址
                                if (filepartindex > 0)
                                {
                                    //获取视频信息 & 下载链接
                                    Mode.bilibiliDownInfo d= Dal.Bilibili.GetDownInfo(Pinfo);
                                    // Later parts fetch fresh download info and take the first URL
                                    // of the entry at nowDurls - 1. That URL replaces the probed
                                    // link for this part and the following ones.
                                    DownLoadUrl = d.Durls[nowDurls - 1].Urls[0];
                                }
                            }

                            downLoad(DownLoadUrl, SectionList, filesavepath);
                            break;
                        }
                        catch
                        {
                            // On any exception the part path is dropped from the list and the same
                            // part is tried again, with no limit on retries.
                            if (filelist.Contains(filesavepath))
                            {
                                filelist.Remove(filesavepath);
                            }
                            continue;
                        }
                    }
                // Joins the part files in part order into savePath, then deletes them.
                MegerFile(filelist, savePath);
                if (!Pause) _IsComplete = true;
            }
        }
        /// <summary>
        /// 检查文件是否被占用
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private bool Pathexists(string name)
        {
            // Starts as true and is cleared only if the file could be opened or created with
            // FileShare.None. Any failure, not just a lock, therefore reads as in use.
            bool ret = true;
            FileStream fs = null;
            try
            {
                if (File.Exists(name))
                {
                    fs = new FileStream(name, FileMode.Open, FileAccess.Read, FileShare.None);
                }
                else
                {
                    // A missing file is created empty here, so later existence checks on the same
                    // path see a zero-length file.
                    fs = new FileStream(name, FileMode.Create, FileAccess.Write, FileShare.None);
                }
                ret = false;
            }
            catch { }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
            return ret;
        }
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="Durl">远程URL</param>
        /// <param name="Section">下载范围</param>
        /// <param name="FilePath">文件存储路径</param>
        private void downLoad(string Durl, long[] Section, string FilePath)
        {//开始下载文件
            // These counters and the piece list belong to the current range only. Resetting them
            // here is why calls to downLoad must run one after another.
            DownSuccess = 0;
            DownLoadFileList.Clear();
            threadNum = 0;
            mergeToFilePath = FilePath;
            long totalFileSize = Section[1] - Section[0];
            // Pieces of about 2 MiB. For a range of 5,000,000 bytes starting at 0: 5,000,000 /
            // 2,097,152 = 2, plus 1, gives 3 pieces of 1,666,666 with remainder 2.
            threadNum = (int)(totalFileSize / (2 * 1024 * 1024L)) + 1;  //分块的数目
            int threadFileSize = (int)(totalFileSize / threadNum);  //分块后的每个文件的长度
            int mod = (int)(totalFileSize % threadNum);  //分块后剩下的长度
            string FileName = new FileInfo(FilePath).Name;

            for (int i = 0; i < threadNum; i++)
            {
                // A pause stops creating further pieces. Pieces already done stay on disk, and no
                // merge happens for this range.
                if (Pause)
                {
                    return;
                }
                List<long> Sections = new List<long>();
                Sections.Add(i * threadFileSize + Section[0]);
                // Piece ends are inclusive byte offsets. In the example the ranges are 0–1,666,665
                // and 1,666,666–3,333,331, and the last piece takes the remainder:
                // 3,333,332–4,999,999.
                if (mod != 0 && threadNum - 1 == i)//如果取整有余数则将剩余部分全部加到最后一个文件分块中
                    Sections.Add(i * threadFileSize + threadFileSize + mod - 1 + Section[0]);
                else
                    Sections.Add(i * threadFileSize + threadFileSize - 1 + Section[0]);
                long[] SectionList = new long[2] { Sections[0], Sections[1] };

                string taskdir = Application.StartupPath + "\\TemporaryDir\\";
                if (!Directory.Exists(taskdir)) Directory.CreateDirectory(taskdir);

                // Piece files are named after the target file plus the piece index, so pieces of
                // different parts do not collide.
                string savepath = String.Format("{0}{1}", taskdir, FileName + "_" + i.ToString()); //分块文件的保存地址

                currentThreadNum_Live++;
                // Called directly, so each piece finishes or gives up before the next one starts.
                DownLoadFileThread(SectionList, savepath);  //下载此分块
            }
        }
        /// <summary>
        /// 线程下载文件
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="FilePath">文件存储路径</param>
        private void DownLoadFileThread(object Section, string FilePath)
        {
            // Tells the finally block whether to count this piece as done.
            bool finished = false;

            int errorcount = 0;
            long[] sectionSlices = Section as long[];

            // Each pass is one attempt. continue retries, while the trailing break ends the loop
            // after a successful or abandoned attempt. The finally block runs on every exit from
            // an attempt, including continue.
            while (true)
            {
                try
                {
                    string taskdir = Application.StartupPath + "\\TemporaryDir\\";
                    if (!Directory.Exists(taskdir)) Directory.CreateDirectory(taskdir);

                    // The finally block of an earlier attempt already added this path. Removing
                    // both the old path and the possibly renamed one keeps one list entry per
                    // piece.
                    DownLoadFileList.Remove(FilePath);
                    //文件名相同则重命名
                    if (Pathexists(FilePath))
                    {
                        FilePath = FilePath + m_random.NextDouble().ToString().Substring(2, 4) + ".liveTemp";
                    }
                    DownLoadFileList.Remove(FilePath);

                    FileInfo FilePath_fileInfo = new FileInfo(FilePath);
                    // A piece file that already holds end - start + 1 bytes counts as finished
                    // without a request.
                    if (FilePath_fileInfo.Exists)
                        if (FilePath_fileInfo.Length == sectionSlices[1] - sectionSlices[0] + 1)
                        {
                            finished = true;
                            break;
                        }
                    #region
                    //创建Http下载请求                
                    RestSharp.RestClient Http = new RestSharp.RestClient(DownLoadUrl);
                    // Both timeouts are 15 seconds per request.
                    Http.ReadWriteTimeout = 15000;
                    Http.Timeout = 15000;
                    RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.GET);
                    request.AddHeader("Referer", @"https://www.bilibili.com");
                    request.AddHeader("If-Range", @"aea55837b");
                    //留意range的范围一定要小于连接中返回的文件总的长度
                    if (content_type != "")
                        request.AddHeader("Content-Type", content_type);
                    request.AddHeader("Connection", "keep-alive");//添加到request的header中
                    // Inclusive byte range, e.g. bytes=0-1666665 for the first piece of the
                    // example above.
                    request.AddHeader("Range", string.Format("bytes={0}-{1}", sectionSlices[0], sectionSlices[1]));
                    request.AddHeader("User-Agent", @"Mozilla/5.0 (iPhone; CPU iPhone OS 13_3 like Mac OS X) AppleWebKit/605.1.15 (KHTML, like Gecko) Mobile/15E148");
                    // The response body is streamed into the piece file in 10,240-byte reads
                    // instead of being buffered by RestSharp.
                    request.ResponseWriter = (stream) =>
                    {
                        //初始readSize
                        int readSize = 10240;
                        //重新声明一个数组为文件块大小
                        byte[] buffer = new byte[readSize];
                        //已读出大小
                        int rSize = stream.Read(buffer, 0, readSize);
                        //写文件
                        using (var fs = new FileStream(FilePath, FileMode.Create))
                        {
                            while (rSize > 0)
                            {
                                //如果暂停则退出
                                if (Pause)
                                {
                                    // On pause, the partial file is left on disk and the length
                                    // check below ends the piece unfinished.
                                    stream.Close();
                                    fs.Close();
                                    return;
                                }

                                //限速
                                if (PubliConfig.NewMaxSpeed > 0)
                                {
                                    while (true)
                                    {
                                        string now = DateTime.Now.ToString("yyyyMMddHHmmss");
                                        if (PubliConfig.downTime != now)
                                        {
                                            PubliConfig.downTime = now;
                                            PubliConfig.downLength = 0;
                                        }
                                        if (PubliConfig.downLength <= PubliConfig.NewMaxSpeed * 1024.0f * 1024.0f)
                                            break;
                                        System.Threading.Thread.Sleep(100);
                                    }
                                    PubliConfig.downLength += rSize;
                                }

                                fs.Write(buffer, 0, rSize);
                                rSize = stream.Read(buffer, 0, readSize);
                            }
                        }
                    };
                    // The writer above runs inside Execute. Success is judged afterwards by the
                    // file length, not by the response status.
                    RestSharp.IRestResponse response = Http.Execute(request);
                    #endregion

                    //文件分块下载复核
                    FileInfo piece = new FileInfo(FilePath);
                    //检查文件是否存在
                    if (!piece.Exists||piece.Length-1 != sectionSlices[1] -sectionSlices[0])
                    {
                        // A pause ends the piece unfinished; the download goes on at the next start.
                        if (Pause) break;
                        // A failed attempt waits one second before retrying. After 100 retries the
                        // download is paused and marked failed, and the loop ends.
                        Thread.Sleep(1000);
                        if (errorcount++ < 100)
                        {
                            continue;
                        }
                        else
                        {
                            //暂停下载
                            Pause = true;
                            haidnlerrorstatus();
                        }

                    }
                    else
                    {
                        finished = true;
                    }
                }
                catch (Exception)
                {
                    // Exceptions share the same counter but retry without the one-second wait.
                    if (errorcount++ < 100)
                    {
                        continue;
                    }
                    Pause = true;
                    haidnlerrorstatus();
                }
                finally
                {
                    // The path is listed on every exit from an attempt. The Remove calls at the
                    // start of the next attempt undo the duplicate.
                    DownLoadFileList.Add(FilePath);

                    if (finished)
                    {
                        //资源下载成功，加到总长度中
                        downloadFileSize += sectionSlices[1] - sectionSlices[0] + 1;
                        if (currentThreadNum_Live > 0) currentThreadNum_Live--;
                        lock (downSuccessLock)
                        {
                            DownSuccess++;
                        }
                        // When DownSuccess reaches the piece count set by downLoad, this last
                        // piece merges the range's pieces into mergeToFilePath.
                        if (DownSuccess == threadNum)
                        {
                            MegerFile();
                        }
                    }
                }
                break;
            }
        }
        /// <summary>
        /// Lock object guarding the DownSuccess increment.
        /// </summary>
        private object downSuccessLock = new object();
        /// <summary>
        /// 合并文件
        /// </summary>
        private void MegerFile(List<string> Flist = null, string savefile = "")
        {
            // Called with no arguments, it merges the current range's pieces into mergeToFilePath.
            // GetDownFilePath passes its part list and savePath instead.
            if (Flist == null) Flist = DownLoadFileList;
            if (savefile == "") savefile = mergeToFilePath;
            int run = 0;
            while (true)
            {
                try
                {
                    // A pause leaves the pieces unmerged on disk.
                    if (Pause) break;
                    merge = true;
                    // FileMode.Create truncates any earlier output, so a retried merge starts
                    // over. Pieces are deleted only once all are copied, so a retry finds them.
                    Stream outputStream = new FileStream(savefile, FileMode.Create);
                    using (BinaryWriter outwriter = new BinaryWriter(outputStream))
                    {
                        foreach (string Filepath in Flist)
                        {
                            // Each input file is read whole into memory before it is written to
                            // the output.
                            using (FileStream insputStream = new FileStream(Filepath, FileMode.Open))
                            {
                                using (BinaryReader reader = new BinaryReader(insputStream))
                                    outwriter.Write(reader.ReadBytes((int)insputStream.Length));
                            }
                        }
                    }
                    // Delete failures are ignored, so a locked piece may stay in TemporaryDir.
                    foreach (string Filepath in Flist)
                    {
                        //删除分块文件
                        try
                        {
                            System.IO.File.Delete(Filepath);
                        }
                        catch { }
                    }

                    break;
                }
                catch (Exception ex)
                {
                    // The merge is tried up to 5 times, 2 seconds apart, then the download fails.
                    Thread.Sleep(2 * 1000);
                    run++;
                    if (run < 5)
                    {
                        continue;
                    }
                    Console.WriteLine(ex.ToString() + "\n在准备合并文件时出错 循环5次不成功则报错。文件过大会报错。");
                    haidnlerrorstatus();
                }
                break;
            }
        }
        /// <summary>
        /// 错误处理方法
        /// </summary>
        private void haidnlerrorstatus()
        {
            // Marks the download as failed, stopped and complete together. Code that waits on
            // IsComplete must check Error to tell failure from success.
            Error = true;
            isStop = true;
            _IsComplete = true;
        }
    }
}
