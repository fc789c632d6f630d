/*
 * Checks that LogManager falls back to a ConsoleLogger for GetCurrentClassLogger and gives null
 * from GetLogger by name while no factory is set, and that a set factory receives the calling
 * class's full type name. The factory is static, so the test sets it back to null in finally.
 */
using System.Collections.Generic;
using IxneBex.Logging.Common;
using Xunit;

namespace LpClient.Tests
{
    public class LogManagerTests
    {
        /// <summary>
        /// Records each name it is asked for, so the test can see which name LogManager derived.
        /// </summary>
        class NamingFactory : ILoggerFactory
        {
            public readonly List<string> Names = new List<string>();

            public ILogger CreateLogger(string name)
            {
                Names.Add(name);
                return new ConsoleLogger();
            }
        }

        [Fact]
        public void FallsBackToTheConsoleUntilAFactoryNamesLoggersAfterTheirCaller()
        {
            LogManager.SetLoggerFactory(null);
            Assert.IsType<ConsoleLogger>(LogManager.GetCurrentClassLogger());
            Assert.Null(LogManager.GetLogger("Any"));

            var factory = new NamingFactory();
            LogManager.SetLoggerFactory(factory);
            try
            {
                Assert.NotNull(LogManager.GetCurrentClassLogger());
                Assert.Equal(new[] { typeof(LogManagerTests).FullName }, factory.Names);
            }
            finally
            {
                LogManager.SetLoggerFactory(null);
            }
        }
    }
}
