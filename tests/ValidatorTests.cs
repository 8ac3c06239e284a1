/*
 * Calls the IP and port validators' event handlers directly on throwaway text boxes. It checks
 * which keys they refuse, which texts they mark, and when two ports count as clashing.
 */
using System.Drawing;
using Xunit;

namespace RemoteAgentInstaller.Tests
{
    public class ValidatorTests
    {
        /// <summary>
        /// A Handled flag set by the handler means the key press was refused.
        /// </summary>
        private static bool Refused(KeyPressEventHandler handler, string text, char key)
        {
            var args = new KeyPressEventArgs(key);
            handler(new TextBox { Text = text }, args);
            return args.Handled;
        }

        /// <summary>
        /// The handler's verdict shows as the box colour: White for valid, MistyRose for invalid.
        /// </summary>
        private static Color ColourFor(EventHandler handler, string text)
        {
            var box = new TextBox { Text = text };
            handler(box, EventArgs.Empty);
            return box.BackColor;
        }

        /// <summary>
        /// A dot is refused on empty text, straight after another dot, and once four parts exist;
        /// after 10.0 it is accepted.
        /// </summary>
        [Theory]
        [InlineData("10.0", '5', false)]
        [InlineData("10.0", '\b', false)]
        [InlineData("10.0", 'a', true)]
        [InlineData("", '.', true)]
        [InlineData("10.", '.', true)]
        [InlineData("10.0.0.1", '.', true)]
        [InlineData("10.0", '.', false)]
        public void IpKeyPressRefusesLettersAndMisplacedDots(string text, char key, bool refused)
        {
            Assert.Equal(refused, Refused(IpValidator.HandleKeyPress, text, key));
        }

        /// <summary>
        /// Empty and partial addresses count as valid, while a part of 256 does not.
        /// </summary>
        [Theory]
        [InlineData("10.0.0.1", true)]
        [InlineData("10.0", true)]
        [InlineData("", true)]
        [InlineData("256.1.1.1", false)]
        public void IpTextIsMarkedWhenInvalid(string text, bool valid)
        {
            Assert.Equal(valid ? Color.White : Color.MistyRose, ColourFor(IpValidator.HandleTextChanged, text));
        }

        [Theory]
        [InlineData('7', false)]
        [InlineData('\b', false)]
        [InlineData('.', true)]
        public void PortKeyPressAcceptsOnlyDigits(char key, bool refused)
        {
            Assert.Equal(refused, Refused(PortValidator.HandleKeyPress, "80", key));
        }

        /// <summary>
        /// 65536 is one past the highest port, and a number too big for an int must be marked
        /// rather than throw.
        /// </summary>
        [Theory]
        [InlineData("8080", true)]
        [InlineData("", true)]
        [InlineData("65536", false)]
        [InlineData("99999999999", false)]
        public void PortTextIsMarkedWhenOutOfRange(string text, bool valid)
        {
            Assert.Equal(valid ? Color.White : Color.MistyRose, ColourFor(PortValidator.HandleTextChanged, text));
        }

        /// <summary>
        /// Equal numbers clash, but an empty text or equal non-numeric texts pass the check.
        /// </summary>
        [Theory]
        [InlineData("5000", "5001", true)]
        [InlineData("5000", "5000", false)]
        [InlineData("", "5000", true)]
        [InlineData("abc", "abc", true)]
        public void PortsMustDiffer(string pub, string sub, bool unique)
        {
            Assert.Equal(unique, PortValidator.ArePortsUnique(new TextBox { Text = pub }, new TextBox { Text = sub }));
        }
    }
}
