/*
 * Forwards messages to Unity's console only while IsDebugOpened is true, and also appends error
 * messages to a text file under the persistent data path. Each error opens the file, writes one
 * line and closes it again.
 */
using System.IO;
using UnityEngine;
public class Debuger {
    /// <summary>
    /// Static and false by default, so nothing is logged until it is set.
    /// </summary>
    public static bool IsDebugOpened { get; set; }

    public static void Log(object message) {
        if (IsDebugOpened) {
            Debug.Log(message);
        }
    }

    public static void Log(object message, Object context) {
        if (IsDebugOpened) {
            Debug.Log(message, context);
        }
    }

    public static void LogWarning(object message) {
        if (IsDebugOpened) {
            Debug.LogWarning(message);
        }
    }

    public static void LogWarning(object message, Object context) {
        if (IsDebugOpened) {
            Debug.LogWarning(message, context);
        }
    }

    public static void LogError(object message) {
        if (IsDebugOpened) {
            Debug.LogError(message);
            CreateFile(message.ToString());
        }
    }

    public static void LogError(object message, Object context) {
        if (IsDebugOpened) {
            Debug.LogError(message, context);
            // The context's text follows the message directly, with no separator.
            CreateFile(message.ToString() + context.ToString());
        }
    }
    private static void CreateFile(string info) {
        StreamWriter sw;
        FileInfo t = new FileInfo(Application.persistentDataPath + "//ErrorLog.txt");
        // The first error creates the file; later errors append to it.
        if (!t.Exists) {
            sw = t.CreateText();
        } else {
            sw = t.AppendText();
        }
        sw.WriteLine(info);
        sw.Flush();
        sw.Close();
        sw.Dispose();
    }
}
