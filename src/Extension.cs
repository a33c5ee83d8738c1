using System.Linq;

using UnityEngine;

public static class Extension
{

    //Sets the content of a string so you can paste it somewhere else.
    public static void CopyToClipboard(this string s)
    {
        // TextEditor reaches the system clipboard through Unity's GUI copy and paste.
        TextEditor te = new TextEditor();
        te.text = s;
        te.SelectAll();
        te.Copy();
    }

    //Gets the current text from the clipboard.
    public static string GetFromClipboard()
    {
        // Returns whatever text the clipboard holds, which may be unrelated to this app.
        TextEditor te = new TextEditor();
        te.SelectAll();
        te.Paste();
        return te.text;
    }

      public static bool EqualsExcludingWhitespace(this string a, string b)
    {
        // "a b" equals "ab"; a null argument throws.
        return a.Where(c => !char.IsWhiteSpace(c)).SequenceEqual(b.Where(c => !char.IsWhiteSpace(c)));
    }

}
