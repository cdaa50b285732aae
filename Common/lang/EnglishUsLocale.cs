/*
 * Holds one lookup table that maps English message keys and identifiers to Simplified Chinese
 * display text. The entries cover themes, database setup, item editing, downloads, batch password
 * generation, updates, settings, account lists, the timer and encryption modes. The table is a
 * single static dictionary filled by a collection initializer, so it is built once, when the class
 * is first used, and every reader in the process then shares it. Callers look text up by key; the
 * #region blocks only group entries for editing and have no effect at runtime.
 */
using System.Collections.Generic;

namespace Common.lang
{
    /// <summary>
    /// Static holder with no instance state whose only member is the table below, so its type
    /// initializer runs the whole collection initializer before the first read of Default returns;
    /// if that initializer throws, every later use of the class fails with
    /// TypeInitializationException.
    /// </summary>
    public static class EnglishUsLocale
    {
        /// <summary>
        /// Public, static and not readonly, so any code can add, change or replace entries, and
        /// every later reader sees those changes. The initializer calls Add for each pair, so a
        /// repeated key throws ArgumentException while the class initializes. The default comparer
        /// is ordinal and case-sensitive, so "Copy username" and "Copy Username" are two separate
        /// entries. Some keys map to themselves, such as "ID" and "MySql". Values keep {0}
        /// placeholders: string.Format on the "{0} Result Found" entry with 3 gives 找到 3 个匹配结果. For
        /// a missing key, the indexer throws KeyNotFoundException and TryGetValue returns false.
        /// </summary>
        public static Dictionary<string, string> Default = new Dictionary<string, string>
        {
            #region WPF
            { "ThemeStyle", "主题样式"},
            { "LightStyle", "亮色模式"},
            { "DarkStyle", "暗色模式"},
            { "ThemesIs", "@主题色"},

            #endregion

            #region Common

            { "EnterHashcode", "请输入金库密码"},
            { "Import Data Succeeded", "导入数据成功"},
            { "Confirm", "确认"},
            { "Format is wrong", "格式错误"},
            { "Please select only one data", "请只选择一条数据"},
            { "This user has subscribed, please select the first one", "此用户已进行订阅，请选择第一条订阅方式进行订阅"},
            { "This account already exists", "此账号已存在"},
            { "This service already exists", "此服务告已存在"},
            { "This account can not be empty", "此账号不能为空"},
            { "This url can not be empty", "此服务器地址不能为空"},
            { "No Results", "未找到结果"},
            { "{0} Result Found", "找到 {0} 个匹配结果"},
            { "NoConfiguration", "未找到配置"},
            { "ConfigurationError", "配置了错误的数据库或账号密码"},
            { "ConnectSuccess", "连接成功"},
            { "ConnectFail", "连接失败"},
            { "Not support in this mode","此版本不支持此功能"},
            { "This interface timestamp verification failed, please try again in 30 seconds","接口时间戳验证失败,请五分钟之内重试，如果五分钟之内连续失败三次将开启IP白名单模式。" },
            { "Token is empty or wrong","服务端Token为空或者不正确" },
            { "It's already the latest version","已经是最新版本"},
            { "There is a new version download, is it downloaded now?", "发现新版本是否马上下载，下载完成后自动执行更新。"},
            { "Unsupported upgrade file", "此文件不支持更新" },
            { "Update files are scheduled to be downloaded and installed automatically after you exit", "更新文件已计划自动下载更新并在您退出后自动安装。"},
            { "New version available", "新版本可用" },

            #endregion

            #region 数据库 Database

            { "DropTable Succeeded", "清除表成功"},
            { "Error", "错误"},
            { "The current database type does not support this operation", "当前数据库类型不支持此操作"},
            { "LocalFile", "本地文件"},
            { "DatabaseType", "数据库类型"},
            { "MySql", "MySql"},
            { "MariaDb", "MariaDb"},
            { "ConnectString", "连接字符串"},
            { "Database", "数据库"},
            { "ImportData", "导入数据"},
            { "ExportData", "导出数据"},
            { "InitDatabase", "初始化数据库"},
            { "ChangeMasterKey", "更改加密密钥"},
            { "Password", "密码"},
            { "TempDataPath", "临时储存位置"},
            { "Bottom Message", "底栏数据"},
            { "Cloud Database", "云数据库"},
            { "OpenForGroup","多人协作"},
            { "ApiUrl", "Api地址"},
            { "Token", "Token"},
            { "Use only LocalStorage", "仅使用本地存储"},
            { "Please confirm whether to reinitialize the database. 'Yes' will clear the existing database, please backup the database before initializing. Cancelling will exit the program", "请确定是否重新初始化数据库，“是”将会清除现有数据库，初始化之前请备份数据库。取消将会退出程序"},
            { "Data import succeeded", "数据导入成功"},
            { "0 data imported", "0条数据被导入"},
            { "Data export complete", "数据导出成功"},
            { "0 data exported", "0条数据被导出"},
            { "Rescan", "重新扫描"},

            #endregion

            #region 具体条目 Data

            //表头
            { "ID", "ID"},
            { "Operation", "操作"},
            { "NewUsername", "新用户名"},
            { "File Path", "文件位置"},

            //右键菜单
            { "Copy", "复制"},
            { "Paste", "粘贴"},
            { "Edit", "编辑"},
            { "Delete", "删除"},
            { "Previous", "上一个"},
            { "Next", "下一个"},
            { "First", "第一个"},
            { "Last", "最后一个"},
            { "Update", "更新"},
            
            //分类
            { "AllCategories", "所有分类"},
            { "CategoriesAnalysis", "分类分析"},
            { "AddCategories", "添加分类"},
            { "RenameCategories","重命名分类"},
            { "DeleteCategories", "删除分类"},

            //具体项目
            { "name", "名称"},
            { "Copy username", "复制用户名"},
            { "Copy password", "复制密码"},
            { "Open Link In Default Browser", "在默认浏览器里打开链接"},
            { "Attachment", "附件"},
            { "Add Category","添加分类"},
            { "Data Added Successfully", "数据添加成功"},
            { "Data Modified Successfully", "数据已成功修改"},
            { "Insert data successfully", "插入成功"},

            //item.html
            { "Add", "添加"},
            { "Username", "用户名"},
            { "Confirm Password", "确认密码"},
            { "The two passwords do not match.", "两个密码不一致。"},
            { "Note", "备注"},
            { "start attachment", "添加附件"},
            { "Please select or drag a file into the window", "请点击添加附件，或者拖拽文件到窗口上传文件"},

            { "Error directory not found", "错误，未找到目录，请下载最新版本自解压压缩包重新解压后使用"},

            #endregion

            #region 下载器 Downloader


            { "start download", "开始下载"},
            { "download success", "下载完成"},
            { "Clear Download", "移除已下载。"},
            { "Open Download Folder", "打开下载窗口。"},


            #endregion

            #region 批量密码生成 MultiPass

            { "Copy to clipboard", "复制到剪贴板"},
            { "Ignore similar characters", "忽略相似字符"},
            { "ignore duplicate characters", "忽略重复字符"},
            { "Ignore punctuation", "忽略标点符号"},
            { "Generate", "生成"},
            { "Get passwords in lists of 100, max 100 at a time", "每次生成100个密码，最大可生成100个密码"},


            #endregion

            #region 自动更新 AutoUpdate

            { "upgrade program", "升级程序"}, 
            { "automatic", "自动升级"},
            { "download upgrade", "更新下载。"},
            { "DownloadUpdateFiles", "下载更新文件"},
            { "The update file has been downloaded locally but has not yet been updated", "更新文件已下载到本地，尚未更新。"},
            { "Check For Update", "检查更新"},

            #endregion

            #region 检查密码 CheckPass

            { "Paste or drag a txt file to the window to upload it", "粘贴或拖动文本文件到窗口上传"},

            #endregion

            #region 设置 Settings

            { "step", "步骤"},
            { "Import/Export", "导入导出"},
            { "Toggle Password", "切换密码"},
            { "password settings", "密码设定"},
            { "Left", "左键"},
            { "Right", "右键"},
            { "Copy Username", "复制用户名"},
            { "bind shortcut keys", "绑定快捷键"},
            { "Please edit", "请编辑"},
            { "Commit", "确认更改"},
            { "name already exists", "已经有了这个同名密码了"},
            { "please fill all information", "请写全信息"},
            { "Export csv File", "Export csv文件"},
            { "Export Json File", "Export Json文件"},
            { "Default library", "默认库"},
            { "Reset", "重置"},
            { "PackageValue", "随机密码复制方式"},
            { "All", "全部"},
            { "Language Settings", "语言设定"},
            { "Secondary Password Settings", "临时密码设定"},
            { "Password is left weakly checked for length and punctuation", "密码长度和标点符号都为中文才不会被弱检测"},
            { "Please Active Windows", "请激活/显示窗口"},
            { "Options", "选项"},
            { "Secondary Password", "临时密码"},
            { "Please input the second password", "请输入临时密码"},
            { "Places", "位置"},
            { "The host list will disable the CORS-cross-domain rule when used in the Mode Browser Extension. Place the mouse in it, press enter, and then write the address (in the format: http://192.168.0.2:8180/ or:", "Host列表仅在使用浏览器扩展的时候关闭跨域规则，将鼠标置于输入框后，按回车后写入地址（格式为：http://192.168.0.2:8180/或者：https://example.com）"},
            { "System Settings", "系统设置"},
            { "This Mode Not Supported", "此模式不能被设置"},
            { "Browser Extension Request", "浏览器扩展请求"},
            { "Listening Port", "监听端口"},
            { "Minimize to tray", "最小化到托盘"},
            { "When exiting the software, minimize it to the system tray", "退出软件时最小化到系统托盘"},
            { "Close to tray", "关闭到托盘"},
            { "单次显示随机密码", "单次显示随机密码"},
            { "Show password in text box", "以文件框的形式展示密码，可直接复制"},
            { "Show password in Button", "以按钮的形式展示密码,点击后复制到粘贴板"},
            { "Random passwords are displayed one by one", "每次点击生成随机密码只展示一个"},
            { "data group by", "订阅功能，将表格按照分组数据进行分类"},

            { "Samples", "示例"},
            { "Web Url", "网址"},
            { "Security Features", "安全功能"},
            { "When you click the copy button, a pop-up window will prompt you to enter the master key, and you can copy the password", "当你点击复制按钮时，系统会弹出输入密钥的窗口，通过验证后才能复制密码" },
            { "Enter the master password please", "请输入主密码"},
            { "Validate master password success", "金库密码验证成功"},
            { "Validate master password fail", "金库密码验证失败"},
            { "Master Password is error", "主密码错误"},
            { "Download completed", "下载完成" },
            { "Format length must be 64", "格式错误，内容长度必须为64字符" },

            #endregion

            #region 账号列表 AccountList

            { "Vault login account", "金库登录账号"},
            { "This account is used for other functions of the vault", "此账号用于金库的其他功能"},
            { "Random password account", "随机密码账号"},
            { "This account is used in tabs such as 'Passwords' that will appear in the vault", "此账号用于在金库内出现的“密码”等标签栏"},
            { "Add an Account", "添加账号。"},


            #endregion

            #region 随机密码 PasswordCreated

            { "Minutes", "分钟"},
            { "Generate password protection", "密码生成保护"},
            { "After modifying the length of the password, you need to click the select button in the upper right corner to start generating the new specified length password", "修改密码长度后，需要单击右上角的选择按钮才能开始生成新的指定长度密码"},
            { "Random password management", "随机密码管理"},
            { "You can copy random password here", "你可以从这里复制随机密码"},
            { "-(Copy in the text below)", "-（复制下面的文本）" },

            #endregion

            #region 计时器 Timer


            { "sign out", "签退"},    
            { "sign in succeeded", "签入成功"},
            { "sign out success", "签出成功"},

            #endregion

            #region 模式 Mode

            { "Mode not found", "未找到此加密解密模式"},
            { "Mode generates a password error, check it carefully, and fix it before it can be used", "模式生成密码出错，请认真检查，修复后才可使用"},
            { "Do not enable Base64 in AppendRandom mode", "不可在AppendRandom模式下开启Base64"},
            { "AppendRandom is empty in AppendRandom mode", "请在AppendRandom中加入随机内容"},
            { "You are currently using the", "您正在使用模式"},
            { "Mode bundled with key management service", "金库所带的密钥管理服务"},


            #endregion
        };
    }
}
