/*
 * Checks XML helpers and null-field validation. XMLUtils is round-tripped through a string and a
 * file, and ValidationUtils is run on fields marked NotNull.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UtilitiesTests : EngineTest
    {
        public class Message
        {
            public string Name;
            public int Count;
        }

        public class Other
        {
        }

        private class Checked
        {
            /// <summary>
            /// Only target and label are checked. free can stay null without being reported.
            /// </summary>
            [NotNull] public GameObject target;
            [NotNull] public string label = "set";
            public string free;
        }

        [Fact]
        public void XmlRoundTripsAMessageAndAnotherRootIsRefused()
        {
            var text = XMLUtils.ConvertToString(new Message { Name = "car", Count = 3 });
            var back = XMLUtils.ParseMessage<Message>(text);
            Assert.Equal("car", back.Name);
            Assert.Equal(3, back.Count);
            // Text whose root element is Message cannot be read as Other.
            Assert.Throws<System.InvalidOperationException>(() => XMLUtils.ParseMessage<Other>(text));

            // A fresh Guid directory keeps each run's file apart. Backslashes are swapped for
            // forward slashes.
            var path = Path.Combine(Path.GetTempPath(), "xmlutils-test/" + System.Guid.NewGuid() + "/m.xml").Replace("\\", "/");
            WriteTempFileUtils.WriteFile(path, new List<string> { "<Message>", "<Count>3</Count>", "</Message>" });
            Assert.Equal(3, XMLUtils.ParseMessageFromFile<Message>(path).Count);
        }

        [Fact]
        public void OnlyNullNotNullFieldsAreReportedADestroyedObjectCountingAsNull()
        {
            var target = new GameObject("target");
            var obj = new Checked { target = target };
            Assert.False(ValidationUtils.AreThereNullFields(obj, out var msg));
            Assert.Equal(string.Empty, msg);

            // After DestroyImmediate, target counts as null through Unity's overloaded equality.
            // Each null field adds a tab-indented line naming the field and class.
            Object.DestroyImmediate(target);
            obj.label = null;
            Assert.True(ValidationUtils.AreThereNullFields(obj, out msg));
            Assert.Equal("\t[ target ]  in [ Checked ] is null\n\t[ label ]  in [ Checked ] is null\n", msg);
        }
    }
}
