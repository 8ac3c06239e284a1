using System.Drawing;
using System.Text.RegularExpressions;

namespace RemoteAgentInstaller
{
    /// <summary>
    /// Provides helpers for validating IPv4 addresses in WinForms controls.
    /// </summary>
    public static class IpValidator
    {
        // Compiled for performance since this runs on every keystroke and text change.
        private static readonly Regex IpRegex = new(@"^((25[0-5]|2[0-4]\d|[01]?\d\d?)\.){0,3}(25[0-5]|2[0-4]\d|[01]?\d\d?)?$", RegexOptions.Compiled);

        /// <summary>
        /// Validates IP-address keypress: accepts digits, dots, and control keys.
        /// </summary>
        /// <remarks>
        /// Blocks non-numeric input, consecutive dots, leading dots, and ensures only 3 dots max.
        /// Control keys (backspace, delete, etc.) are always allowed.
        /// </remarks>
        public static void HandleKeyPress(object? sender, KeyPressEventArgs e)
        {
            if (sender is not TextBox txt)
                return;

            // Allow control keys (backspace, delete, arrow keys, etc.)
            if (char.IsControl(e.KeyChar))
                return;

            // Only allow digits and dots
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
                return;
            }

            // Don't allow dots in invalid positions
            if (e.KeyChar == '.')
            {
                // Don't allow more than 3 dots total
                if (txt.Text.Count(c => c == '.') >= 3)
                {
                    e.Handled = true;
                    return;
                }
            }

            // Handle trailing dot logic: don't allow consecutive dots or dot at start
            if (e.KeyChar == '.')
            {
                if (txt.Text.EndsWith(".") || txt.Text.Length == 0)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Visual feedback: turns the control red (MistyRose) if IP is invalid, white if valid or empty.
        /// </summary>
        /// <remarks>
        /// Each segment must be 0-255.
        /// </remarks>
        public static void HandleTextChanged(object? sender, EventArgs e)
        {
            if (sender is not TextBox txt)
                return;

            if (string.IsNullOrWhiteSpace(txt.Text))
            {
                txt.BackColor = Color.White;
                return;
            }

            // Check format using regex: each segment must be 0-255, at most 4 segments
            bool isValid = IpRegex.IsMatch(txt.Text);

            txt.BackColor = isValid ? Color.White : Color.MistyRose;
        }
    }
}
