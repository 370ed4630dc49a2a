/*
 * Checks and marks up SMS message text typed into a rich text box. Validate applies three checks
 * in order: the text is not empty, the raw box text is at most 160 characters, and every character
 * left after merge fields are stripped is in the allowed GSM set. It throws a different exception
 * type for the first check that fails, and before the last one it colors the offending characters
 * through HighlightIllegalCharacters. CalculateSmsLengthFromDisplayText estimates the sent length
 * by counting each displayed merge field at its maximum value length.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Melbevik.SmsPress
{
	/// <summary>
    /// Provides content-related methods and properties.
	/// </summary>
	public class Content
	{
        /// <summary>
        /// Matches only text that is made up entirely of the allowed GSM characters; text of
        /// merge fields alone is empty once they are stripped.
        /// </summary>
        private static readonly string ContentValidationString =
            "^[" + App.Instance.GSM0338Characters + "]*$";
        private static readonly Color IllegalCharacterHighlightColor = Color.Red;
        private static readonly Color DefaultCharacterColor = Color.Black;

        private string text;

		public string Text
		{
			get {return this.text;}
			set {this.text = value;}
        }

		public Content(string text)
		{
			this.Text = text;
		}

        /// <summary>
        /// Reports failure only by throwing, so callers tell the broken rule apart by the exception
        /// type. The 160 limit counts the box text as shown, merge field display text included, not
        /// the expanded length.
        /// </summary>
        public static void Validate(RichTextBox textBox)
        {
            String contentStr = textBox.Text;
            if(contentStr.Length == 0)
            {
                throw new ContentZeroLengthException();
            }
            if(contentStr.Length > 160)
            {
                throw new ContentMaxLengthException();
            }
            // Only the stripped text is matched, so characters inside merge fields never fail this
            // check.
            Match match = Regex.Match(MergeFieldManager.Instance.StripMergeFieldsFromText(contentStr), ContentValidationString);
            if(!match.Success)
            {
                HighlightIllegalCharacters(textBox, true);
                throw new ContentInvalidException();
            }
        }

        /// <summary>
        /// Visits the text one character at a time by moving the box selection, because color is
        /// set through the selection. With show true, each character outside the allowed set that
        /// is not protected turns red, and no existing color is cleared. With show false, only
        /// characters currently in the highlight color go back to black.
        /// </summary>
        public static void HighlightIllegalCharacters(RichTextBox textBox, bool show)
        {
            string contentStr = textBox.Text;
            int i;
            int preselectionStart = textBox.SelectionStart;
            int preselectionLength = textBox.SelectionLength;
            if(show)
            {
                for(i = 0; i < contentStr.Length; i++)
                {
                    textBox.SelectionStart = i;
                    textBox.SelectionLength = 1;
                    // A single character matches the anchored pattern exactly when it is in the
                    // allowed set, so this tests just that one character.
                    Match match = Regex.Match(contentStr.Substring(i, 1), ContentValidationString);
                    if(!match.Success && !textBox.SelectionProtected)
                    {
                        textBox.SelectionColor = IllegalCharacterHighlightColor;
                    }
                }
            }
            else
            {
                for(i = 0; i < contentStr.Length; i++)
                {
                    textBox.SelectionStart = i;
                    textBox.SelectionLength = 1;
                    if(textBox.SelectionColor == IllegalCharacterHighlightColor)
                    {
                        textBox.SelectionColor = DefaultCharacterColor;
                    }
                }
            }
            // Puts back the selection the user had before the loops above moved it.
            if(preselectionLength >= 0)
            { 
                textBox.SelectionStart = preselectionStart;
                textBox.SelectionLength = preselectionLength;
            }
        }

        /// <summary>
        /// Starts from the raw length and adds, for each merge-field display token, the maximum
        /// value length minus the token's own length. Example: if MergeFieldValueMaxLength were 20,
        /// a 30-character text holding one 8-character token gives 30 + (20 - 8) = 42. A token
        /// longer than the maximum lowers the total.
        /// </summary>
        public static int CalculateSmsLengthFromDisplayText(string text)
        {
            int retVal = text.Length;
            MatchCollection matches = Regex.Matches(text, MergeFieldManager.MergeFieldDisplayMatchPattern);
            foreach (Match match in matches)
            {
                retVal += MergeFieldManager.MergeFieldValueMaxLength - match.Value.Length;
            }

            return retVal;
        }
    }

    /// <summary>
    /// Summary description for ContentZeroLengthException.
    /// </summary>
    public class ContentZeroLengthException : ApplicationException
    {
        private static readonly string Msg = "The message text cannot be empty.";

        public ContentZeroLengthException()
            : base(Msg)
        {
        }
    }

	/// <summary>
    /// Summary description for ContentMaxLengthException.
	/// </summary>
    public class ContentMaxLengthException : ApplicationException
	{
        private static readonly string Msg = "The length of the message text cannot be greater than 160 characters.";
		
        public ContentMaxLengthException()
            : base(Msg)
        {
        }
	}

	/// <summary>
    /// Summary description for ContentInvalidException.
	/// </summary>
    public class ContentInvalidException : ApplicationException
	{
        private static readonly string Msg = "The message text contains disallowed characters, which are highlighted in red.";

        public ContentInvalidException()
            : base(Msg)
        {
        }
	}
}
