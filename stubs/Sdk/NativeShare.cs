// Stand-in for the NativeShare plugin: Share prints what the share sheet would get and records its text.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    public static List<string> Shared = new List<string>();

    string file, subject = "", text = "";

    public NativeShare AddFile(string path) { file = path; return this; }
    public NativeShare SetSubject(string subject) { this.subject = subject; return this; }
    public NativeShare SetText(string text) { this.text = text; return this; }

    public void Share()
    {
        Shared.Add(text);
        Debug.Log("NativeShare: sharing \"" + text + "\"" + (string.IsNullOrEmpty(subject) ? "" : " subject \"" + subject + "\"")
            + (file == null ? "" : " with file " + file));
    }
}
