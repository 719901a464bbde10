/*
 * Configures log4net in code the first time any LogHelper member is used. Every entry goes to the
 * console and to a daily log file, and static wrappers are exposed for each level. The root level
 * starts at Error, so by default only error and fatal calls produce output. It drops to Debug when
 * log.cfg holds a recent "time" value. The Is*Enabled methods report the same level checks, so
 * callers can skip building costly messages.
 */
namespace log4netTest
{
    using System;
    using System.Text;
    using System.Windows.Forms;
    using log4net;
    using Config = 防盗编程器.dos.DosConfigUtil;

        class LogHelper
        {
            /// <summary>
            /// Logger named after LogHelper; it has no appenders of its own and writes through the
            /// appenders added to the root below.
            /// </summary>
            private static readonly ILog log;

            //类初始化执行函数
            static LogHelper()
            {
                //获取日志记录器类型
                log = log4net.LogManager.GetLogger(typeof(LogHelper));

                //定义数据记录位置
                log4net.Repository.Hierarchy.Hierarchy hierarchy = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();

                //布局控制器
                log4net.Layout.PatternLayout patternLayout = new log4net.Layout.PatternLayout();
                patternLayout.ConversionPattern = "%date [%thread] %-5level %logger - %message%newline";
                // The later assignment replaces the one above, so each line carries date, thread,
                // level and message but no logger name.
                patternLayout.ConversionPattern = "%date [%thread] %-5level:%message%newline";
                // log4net layouts and appenders only apply their properties once ActivateOptions
                // runs, so it must come after the pattern is set.
                patternLayout.ActivateOptions();


                //===========================================
                //================ 控制台输出 =================
                //实例化控制台输出控制器
                log4net.Appender.ConsoleAppender consoleAppender = new log4net.Appender.ConsoleAppender();
                consoleAppender.Layout = patternLayout;
                consoleAppender.ActivateOptions();
                hierarchy.Root.AddAppender(consoleAppender);


                //================================================
                //================ File滚动输出 =================

                //实例化日志滚动文件控制器
                log4net.Appender.RollingFileAppender appender = new log4net.Appender.RollingFileAppender();
                // With StaticLogFileName false and the date pattern below, the current file name
                // is the Logs\ folder plus the date, as in Logs\yyyy-MM-dd.log, and a new file
                // starts each day.
                appender.Layout = patternLayout;
                //设置日志存放文件夹
                appender.File = @"Logs\";
                //设置日志存放方式为添加
                appender.AppendToFile = true;
                //设置日志文件滚动方式:按日期来进行滚动
                appender.RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Date;


                //设置日志滚动文件备份最大数量
                appender.MaxSizeRollBackups = 5;
                //设置日志文件最大容量
                appender.MaximumFileSize = "10MB";

                //设置日志文件名为非静态
                appender.StaticLogFileName = false;

                //设置日志输出编码格式
                appender.Encoding = Encoding.UTF8;

                //设置日志文件名格式为 "yyyy-MM-dd.log"（注意：.log是必须的，否则生成的日志没有文本格式）
                appender.DatePattern = "yyyy-MM-dd\".log\"";

                //阀值
                appender.Threshold = log4net.Core.Level.Debug;

                //激活滚动日志文件
                appender.ActivateOptions();
                //添加日志滚动文件到root
                hierarchy.Root.AddAppender(appender);



                //================ 默认日志等级
                hierarchy.Root.Level = log4net.Core.Level.Error;


                //================ 配置的等级
                hierarchy.Configured = true;
                // If the "time" value is a Unix timestamp in seconds at most 259200 seconds (three
                // days) old, the root level is lowered to Debug. A missing, empty, non-numeric or
                // out-of-int-range value leaves it at Error, because the exception is caught and
                // ignored.
                String time = Config.getConfig("time", "log.cfg");
                if (time != null && time.Length > 0)
                {
                    Int64 logTime = 0;
                    try
                    {
                        logTime = Convert.ToInt32(time);
                        // Ticks minus the tick count at the Unix epoch, divided by 10,000,000
                        // ticks per second, gives the current Unix time in seconds.
                        Int64 timeStampStart = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000;

                        Int64 timeStampEnd = (DateTime.Now.AddDays(1).ToUniversalTime().Ticks - 621355968000000000) / 10000000;
                        // Example: time=1700000000 with now at 1700100000 gives a difference of
                        // 100000, which is under 259200, so Debug is enabled; a timestamp later
                        // than now gives a negative difference and also passes.
                        if ((timeStampStart - logTime) < 259200)
                        {
                            hierarchy.Root.Level = log4net.Core.Level.Debug;
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }
            }

            public static void LogInfo(string message)
            {
                // With the default Error root level this guard is false, so info messages are
                // dropped unless the recent-time setting enabled Debug.
                if (log.IsInfoEnabled)
                {
                    log.Info(message);
                }
            }
            public static bool IsInfoEnabled() { return log.IsInfoEnabled; }

            public static void LogInfo(string message, Exception ex)
            {
                if (log.IsInfoEnabled)
                {
                    log.Info(message, ex);
                }
            }

            public static void LogDebug(string message)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug(message);
                }
            }
            public static bool IsDebugEnabled() { return log.IsDebugEnabled; }
            public static void LogDebug(string message, Exception ex)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug(message, ex);
                }
            }

            /// <summary>
            /// Error is the default root level, so error and fatal messages are written in every
            /// configuration.
            /// </summary>
            public static void LogError(string message)
            {
                if (log.IsErrorEnabled)
                {
                    log.Error(message);
                }
            }
            public static bool IsErrorEnabled() { return log.IsErrorEnabled; }
            public static void LogError(string message, Exception ex)
            {
                if (log.IsErrorEnabled)
                {
                    log.Error(message, ex);
                }
            }
            public static void LogWarn(string message)
            {
                if (log.IsWarnEnabled)
                {
                    log.Warn(message);
                }
            }
            public static bool IsWarnEnabled() { return log.IsWarnEnabled; }
            public static void LogWarn(string message, Exception ex)
            {
                if (log.IsWarnEnabled)
                {
                    log.Warn(message, ex);
                }
            }

            public static void LogFatal(string message)
            {
                if (log.IsFatalEnabled)
                {
                    log.Fatal(message);
                }
            }
            public static bool IsFatalEnabled() { return log.IsFatalEnabled; }
            public static void LogFatal(string message, Exception ex)
            {
                if (log.IsFatalEnabled)
                {
                    log.Fatal(message, ex);
                }
            }

            /// <summary>
            /// Behaves like LogDebug but always returns 0, so it can be used where an int
            /// expression is needed.
            /// </summary>
            public static int ClogDebug(String message)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug(message);
                }
                return 0;
            }

        }
}
