using UnityEngine;
using System;
using System.Diagnostics;

[System.Serializable]
public class Shell : MonoBehaviour{
	/// <summary>
	/// Starts a process with no window and all three streams redirected; the caller owns the
	/// Process and must read its output.
	/// </summary>
	public static Process shellp (string filename, string arguments) {
		var info = new Process();
		info.StartInfo.Arguments = arguments;
		info.StartInfo.CreateNoWindow = true;
		info.StartInfo.UseShellExecute = false;
		info.StartInfo.RedirectStandardOutput = true;
		info.StartInfo.RedirectStandardInput = true;
		info.StartInfo.RedirectStandardError = true;
		info.StartInfo.FileName = filename;
		info.Start ();
		return info;
	}

	public static string shell (string filename, string arguments) {
		using var info = shellp(filename, arguments);
		// Closes stdin, drains stderr in the background and reads stdout to the end before
		// waiting, so neither a full pipe nor a wait for input can block the child.
		info.StandardInput.Close ();
		info.BeginErrorReadLine ();
		var result = info.StandardOutput.ReadToEnd ();
		info.WaitForExit ();
		return result;
	}
}
