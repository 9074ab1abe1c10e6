/*
 * Shows a fixed five-row table that pairs each Gen2 error code with a caption from the language
 * dictionary.
 */
using System.Windows;
using System.Windows.Controls;

namespace PirnterUtility
{
    /// <summary>
    /// The table of the EPC Gen2 tag error codes an RFID result can show.
    /// </summary>
    class UHF_Gen2ErrorCode : Window
    {
        public UHF_Gen2ErrorCode()
        {
            // codes and keys are parallel arrays whose entry i forms row i, so both must keep the
            // same length and order.
            string[] codes = { "00", "03", "04", "0B", "0F" };
            string[] keys = { "Gen2OtherError", "Gen2MemoryOverrun", "Gen2MemoryLocked", "Gen2InsufficientPower", "Gen2NonSpecificError" };
            StackPanel table = new StackPanel();
            for (int i = 0; i < codes.Length; i++)
            {
                Label code = new Label();
                code.Content = codes[i];
                // The fixed width keeps the captions lined up.
                code.MinWidth = 50;
                table.Children.Add(DialogLayout.Row(code, DialogLayout.Caption(keys[i])));
            }
            DialogLayout.Build(this, "Gen2ErrorCodeTitle", table,
                DialogLayout.KeyButton("OK", (sender, e) => Close()));
        }
    }
}
