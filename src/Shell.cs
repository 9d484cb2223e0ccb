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
		var process = new Process();
		process.StartInfo.Arguments = arguments;
		process.StartInfo.CreateNoWindow = true;
		process.StartInfo.UseShellExecute = false;
		process.StartInfo.RedirectStandardOutput = true;
		process.StartInfo.RedirectStandardInput = true;
		process.StartInfo.RedirectStandardError = true;
		process.StartInfo.FileName = filename;
		process.Start ();
		return process;
	}

	public static string shell (string filename, string arguments) {
		using var process = shellp(filename, arguments);
		// Closes stdin, drains stderr in the background and reads stdout to the end before
		// waiting, so neither a full pipe nor a wait for input can block the child.
		process.StandardInput.Close ();
		process.BeginErrorReadLine ();
		var result = process.StandardOutput.ReadToEnd ();
		process.WaitForExit ();
		return result;
	}
}
