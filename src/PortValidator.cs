using System.Drawing;

namespace RemoteAgentInstaller
{
    /// <summary>
    /// Provides helpers for validating network port numbers (integer: 1-65535) in WinForms controls.
    /// </summary>
    public static class PortValidator
    {
        /// <summary>
        /// Validates port-number keypress: accepts only integers and control keys.
        /// </summary>
        /// <remarks>
        /// Blocks any non-numeric characters from being typed.
        /// Control keys (backspace, delete, arrow keys, etc.) are always allowed.
        /// </remarks>
        public static void HandleKeyPress(object? sender, KeyPressEventArgs e)
        {
            if (sender is not TextBox txt)
                return;

            // Allow control keys (backspace, delete, arrow keys, etc.)
            if (char.IsControl(e.KeyChar))
                return;

            // Only allow digits for port numbers
            if (!char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Visual feedback: turns the control red (MistyRose) if port is invalid or out of range, white if valid or empty.
        /// </summary>
        /// <remarks>
        /// Valid port range: 1-65535 (0 and values above 65535 are invalid).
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

            // Parse the port number
            if (int.TryParse(txt.Text, out int port))
            {
                // Validate range: 1-65535
                bool isValid = port >= 1 && port <= 65535;
                txt.BackColor = isValid ? Color.White : Color.MistyRose;
            }
            else
            {
                // Cannot parse as number
                txt.BackColor = Color.MistyRose;
            }
        }

        /// <summary>
        /// Validates that two port-number text boxes have unique values.
        /// </summary>
        /// <returns>
        /// True if both ports are unique or one/both are empty; false if both are non-empty and identical.
        /// </returns>
        public static bool ArePortsUnique(TextBox port1, TextBox port2)
        {
            // Allow if either field is empty
            if (string.IsNullOrWhiteSpace(port1.Text) || string.IsNullOrWhiteSpace(port2.Text))
                return true;

            // Try to parse both as integers
            if (!int.TryParse(port1.Text, out int p1) || !int.TryParse(port2.Text, out int p2))
                return true; // Invalid int will be caught by range validator

            // Check if ports are different
            return p1 != p2;
        }
    }
}
