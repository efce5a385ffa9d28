/*
 * Checks that IOMonitorSettingsException's message is the given text, or the strings resource's
 * default when the text is null, empty or not given, for every constructor. Each exception is also
 * serialized and deserialized with BinaryFormatter to show the same message comes back.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    public class IOMonitorSettingsExceptionTests
    {
        public static TheoryData<IOMonitorSettingsException, string> Cases()
        {
            // The strings resource's default.
            string fallback = "There was an unspecified general error during the attempted use of an IOMonitor Client.";
            Exception inner = new InvalidOperationException("inner");
            // Null and empty text both fall back to the default, even with an inner exception
            // given. An inner exception alone never supplies the message; only explicit text does.
            return new TheoryData<IOMonitorSettingsException, string>
            {
                { new IOMonitorSettingsException(), fallback },
                { new IOMonitorSettingsException("settings file is locked"), "settings file is locked" },
                { new IOMonitorSettingsException((string)null), fallback },
                { new IOMonitorSettingsException(string.Empty), fallback },
                { new IOMonitorSettingsException(inner), fallback },
                { new IOMonitorSettingsException("bad setting", inner), "bad setting" },
                { new IOMonitorSettingsException(null, inner), fallback },
            };
        }

        [Theory]
        [MemberData(nameof(Cases))]
        public void MessageIsTheTextOrTheDefaultAndSurvivesSerialization(IOMonitorSettingsException ex, string message)
        {
            Assert.Equal(message, ex.Message);
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, ex);
                // Rewound so that Deserialize reads from the start of what Serialize wrote.
                stream.Position = 0;
                Assert.Equal(message, ((IOMonitorSettingsException)formatter.Deserialize(stream)).Message);
            }
        }
    }
}
