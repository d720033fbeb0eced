using System;
using System.IO;
using System.Text;
using CytaRio;
using Xunit;

namespace Tests
{

public class LogCtrlTests
{
	/// <summary>
	/// Writes a log line, a debug error line and a put debug line in the given mode, and returns
	/// the file read back as Shift_JIS, or null when no file was written.
	/// </summary>
	private static string WriteLog(int vMode, out string sOut, out string sErr)
	{
		string sPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
		StringWriter swOut = new StringWriter();
		StringWriter swErr = new StringWriter();
		TextWriter twOut = Console.Out;
		TextWriter twErr = Console.Error;
		Console.SetOut(swOut);
		Console.SetError(swErr);
		try
		{
			LogCtrl log = new LogCtrl();
			log.LogInit(sPath);
			log.LogOpen(vMode);
			log.LogfPrint(LogCtrl.DefInfLog, LogCtrl.DefTypNor, "ログ");
			log.LogfPrint(LogCtrl.DefInfDeg, LogCtrl.DefTypErr, "デバッグ");
			log.LogfPut(LogCtrl.DefInfDeg, LogCtrl.DefTypNor, "出力");
			log.LogClose();
		}
		finally
		{
			Console.SetOut(twOut);
			Console.SetError(twErr);
		}
		sOut = swOut.ToString().Replace(Environment.NewLine, "|");
		sErr = swErr.ToString().Replace(Environment.NewLine, "|");
		if (!File.Exists(sPath))
		{
			return null;
		}
		string sText = string.Join("|", File.ReadAllLines(sPath, Encoding.GetEncoding("Shift_jis")));
		File.Delete(sPath);
		return sText;
	}

	[Theory]
	[InlineData(LogCtrl.DefLogDegNone, "ログ", "", "")]
	[InlineData(LogCtrl.DefLogDegPrt, "ログ|DBG:デバッグ|出力", "", "")]
	[InlineData(LogCtrl.DefLogDegDspPrt, "ログ|DBG:デバッグ|出力", "ログ|出力|", "デバッグ|")]
	[InlineData(LogCtrl.DefLogNone, null, "", "")]
	public void ModeChoosesFileAndConsoleLines(int vMode, string sFile, string sOut, string sErr)
	{
		string sGotOut;
		string sGotErr;

		Assert.Equal(sFile, WriteLog(vMode, out sGotOut, out sGotErr));
		Assert.Equal(sOut, sGotOut);
		Assert.Equal(sErr, sGotErr);
	}
}

}
