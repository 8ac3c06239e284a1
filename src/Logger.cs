/*
 * Builds log4net configuration in code instead of reading a config file. SetupLog attaches a
 * size-rolling file appender and a memory appender to the root logger at Info level.
 * SetupAndGetLog attaches a size-rolling file under a Logs folder beside the executable, plus a
 * colored console appender, to a logger named "Logger" and returns it. Shared.Log calls
 * SetupAndGetLog on first use and caches the result. log4net passes events up to ancestor loggers
 * by default, so if SetupLog has also run, events from "Logger" reach the root's appenders too.
 */
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System;
using System.IO;

namespace RemoteAgentInstaller
{
    public class Logger
    {
        public static void SetupLog()
        {
            var repository = (Hierarchy)log4net.LogManager.GetRepository();

            PatternLayout patternLayout = new PatternLayout();
            patternLayout.ConversionPattern = "%date %-5level %logger - %message%newline";
            // log4net components apply their property settings only when ActivateOptions is
            // called, so it must come after every property is set.
            patternLayout.ActivateOptions();

            RollingFileAppender fileAppender = new RollingFileAppender();
            fileAppender.AppendToFile = true;
            fileAppender.File = "TestLog.log";
            fileAppender.Layout = patternLayout;
            fileAppender.MaxSizeRollBackups = 5;
            fileAppender.MaximumFileSize = "5MB";
            // Size rolling renames the file once it reaches 5MB and keeps at most five numbered
            // backups.
            fileAppender.RollingStyle = RollingFileAppender.RollingMode.Size;
            fileAppender.ActivateOptions();

            repository.Root.AddAppender(fileAppender);
            MemoryAppender memory = new MemoryAppender();
            memory.ActivateOptions();
            repository.Root.AddAppender(memory);
            repository.Root.Level = Level.Info;
            repository.Configured = true;
        }

        internal static ILog SetupAndGetLog()
        {
            var patternLayout = new PatternLayout();
            patternLayout.ConversionPattern = "%date %-level - %message %newline";
            patternLayout.ActivateOptions();
            var fileAppender = new RollingFileAppender
            {
                AppendToFile = true,
                File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", AppDomain.CurrentDomain.FriendlyName + ".log"),
                Layout = patternLayout,
                MaxSizeRollBackups = 50,
                MaximumFileSize = "10MB",
                RollingStyle = RollingFileAppender.RollingMode.Size
            };
            fileAppender.ActivateOptions();
            var consoleAppender = new ConsoleAppender();
            consoleAppender.Layout = patternLayout;
            var managedConsoleAppender = new ManagedColoredConsoleAppender();
            managedConsoleAppender.Layout = patternLayout;
            // Each LevelColors entry maps one level to a foreground color. Warn gets no mapping
            // here.
            var debug = new ManagedColoredConsoleAppender.LevelColors();
            debug.Level = Level.Debug;
            debug.ForeColor = ConsoleColor.Green;

            managedConsoleAppender.AddMapping(debug);

            var info = new ManagedColoredConsoleAppender.LevelColors();
            info.Level = Level.Info;
            info.ForeColor = ConsoleColor.Blue;

            managedConsoleAppender.AddMapping(info);

            var error = new ManagedColoredConsoleAppender.LevelColors();
            error.Level = Level.Error;
            error.ForeColor = ConsoleColor.Red;

            managedConsoleAppender.AddMapping(error);
            managedConsoleAppender.ActivateOptions();
            var logger = LogManager.GetLogger("Logger");

            // ILog exposes neither AddAppender nor Level, so the underlying hierarchy logger is
            // cast to reach them.
            var log = (log4net.Repository.Hierarchy.Logger)logger.Logger;
            log.AddAppender(fileAppender);
            log.AddAppender(managedConsoleAppender);

            // The All level lets every event through this logger, Debug included.
            log.Level = log.Hierarchy.LevelMap["All"];
            log.Repository.Configured = true;

            return logger;
        }
    }
}
