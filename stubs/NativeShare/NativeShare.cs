// Stand-in for the NativeShare plugin (native share sheet, not available here): Share() prints title and text.
using UnityEngine;
using UnityEngine.Analytics;

public class NativeShare
{
    private string title = string.Empty;
    private string text = string.Empty;

    public NativeShare SetTitle(string title)
    {
        this.title = title;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        Host.Log.WriteLine("NativeShare: title=" + ParamFormat.OneLine(title) + " text=" + ParamFormat.OneLine(text));
    }
}
