using UnityEngine;
using System;
using System.Collections.Generic;

public class UniWebViewHelper {
    public static int screenHeight {
        get {
            return Screen.height;
        }
    }

    public static int screenWidth {
        get {
            return Screen.width;
        }
    }

    /// <summary>
    /// Always 1, so sizes from the two properties above stay in raw pixels.
    /// </summary>
    public static int screenScale {
        get {
            return 1;
        }
    }

    public static string streamingAssetURLForPath(string path) {
        return "file:///android_asset/" + path;
    }
}

[Serializable()]
public class UniWebViewEdgeInsets {
    public int top = 0;
    public int left = 0;
    public int bottom = 0;
    public int right = 0;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }

    /// <summary>
    /// Equal insets always hash alike, but (1,0,0,0) and (0,0,0,1) also share hash 1.
    /// </summary>
    public override int GetHashCode() {
        return (top + left + bottom + right).GetHashCode();
    }

    public override bool Equals(object obj) {
        if (obj == null || this.GetType() != obj.GetType()) {
            return false;
        }

        var inset = (UniWebViewEdgeInsets)obj;
        return top == inset.top && left == inset.left && bottom == inset.bottom && right == inset.right;
    }

    public static bool operator== (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
        return object.Equals(inset1, inset2);
    }

    public static bool operator!= (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
        return !object.Equals(inset1, inset2);
    }
}

public struct UniWebViewMessage {

    /// <summary>
    /// : this() sets every auto-property to its default first, as a struct constructor requires; if
    /// parsing fails, scheme, path and args stay null.
    /// </summary>
    public UniWebViewMessage(string rawMessage) : this() {
        this.rawMessage = rawMessage;
        string[] schemeSeparator = new string[] { "://" };
        string[] tmp = rawMessage.Split(schemeSeparator, System.StringSplitOptions.None);

        if (tmp.Length >= 2) {
            scheme = tmp[0];
            string right = string.Empty;

            for (int i = 1; i < tmp.Length; ++i) {
                right += tmp[i];
            }

            tmp = right.Split("?"[0]);
            path = tmp[0].TrimEnd('/');
            args = new Dictionary<string, string>();

            if (tmp.Length > 1) {
                string[] argsPair = tmp[1].Split("&"[0]);
                foreach (var p in argsPair) {
                    // Pairs without '=' are skipped, text past a second '=' is lost, and a
                    // repeated key keeps its last value; only values are unescaped.
                    string[] pair = p.Split("="[0]);
                    if (pair.Length > 1) {
                        args[pair[0]] = WWW.UnEscapeURL(pair[1]);
                    }
                }
            }
        }
        else {
            UnityEngine.Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
        }
    }

    /// <summary>
    /// Gets the raw message which is used to create this <c>UniWebViewMessage</c>.
    /// </summary>
    /// <value>The raw message string.</value>
    public string rawMessage { get; private set; }

    /// <summary>
    /// Gets the scheme from the raw message.
    /// </summary>
    /// <value>The scheme.</value>
    public string scheme { get; private set; }

    /// <summary>
    /// Gets the path from the raw message.
    /// </summary>
    /// <value>The path.</value>
    public string path { get; private set; }

    /// <summary>
    /// Gets the arguments of the raw message. 
    /// The arguments are sent by query. e.g. "?a=value" is the query of "uniwebview://path?a=value". And the value of "a" can
    /// be achieved by call <c>args["a"]</c>.
    /// </summary>
    /// <value>The arguments.</value>
    public Dictionary<string, string> args { get; private set; }
}

/// <summary>The webview component; its stand-in is UniWebViewBase (stubs/UniWebView).</summary>
public class UniWebView : UniWebViewBase<UniWebView, UniWebViewMessage> { }
