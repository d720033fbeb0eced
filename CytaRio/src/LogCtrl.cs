/*
 * Writes log messages to a Shift_JIS file opened in append mode and, in one mode, echoes them to
 * the console. LogInit must store the file name before LogOpen picks the mode and opens the
 * writer. LogfPrint, LogfPut and LogfDump then route through PrintLog or PutLog, which branch on
 * the stored mode. LogClose closes the writer for the same modes that opened it. Before LogOpen
 * the mode field holds 0, so every print call does nothing.
 */
using System;
using System.Text;
using System.IO;

namespace CytaRio {
public class LogCtrl
{
	// define for LogInit() "DEFMODE"
	public const int DefLogNone      =0;
	public const int DefLogDegNone   =1;
	public const int DefLogDegPrt    =2;
	public const int DefLogDegDspPrt =3;
	// define for LogPrint() "INF"
	public const int DefInfLog       =0;
	public const int DefInfDeg	     =1;
	// define for LogPrint() "TYP"
	public const int DefTypNor       =0;
	public const int DefTypErr       =1;

	private System.IO.StreamWriter fp;
	private int now_mode;
	private string FileName;

	public void LogInit(string vFname)
	{
		FileName = vFname;
	}

	/// <summary>
	/// Modes 1 to 3 open the file. Mode 0 or any other value leaves the writer unset, and the later
	/// calls skip it because they switch on the same mode.
	/// </summary>
	public int LogOpen(int vDmode)
	{
		now_mode = vDmode;

		switch (now_mode)
		{
			case DefLogDegNone:
			case DefLogDegPrt:
			case DefLogDegDspPrt:
				fp = new StreamWriter(FileName, true, Encoding.GetEncoding("Shift_jis") );
				break;
			case DefLogNone:
			default:
				break;
		}
		return 0;
	}

	public int LogClose()
	{
		switch (now_mode)
		{
			case DefLogDegNone:
			case DefLogDegPrt:
			case DefLogDegDspPrt:
				fp.Close();
				break;
			case DefLogNone:
			default:
				break;
		}
		return 0;
	}

	public int LogfPrint(int vInf, int vTyp, string vStr)
	{
		PrintLog(vInf, vTyp, vStr);
		return 0;
	}

	public int LogfPut(int vInf, int vTyp, string vStr)
	{
		PutLog(vInf, vTyp, vStr);
		return 0;
	}

	public void LogfDump(int vInf, int vTyp, string pszBuff, long lBufflen)
	{
		PrintLog(vInf, vTyp, pszBuff);
	}

	/// <summary>
	/// Mode 1 writes only messages tagged DefInfLog. Mode 2 writes every message to the file and
	/// prefixes debug ones with DBG:. Mode 3 does the same and also sends normal-type messages to
	/// stdout and all others to stderr.
	/// </summary>
	private void PrintLog(int iInf, int iTyp, string strMsg) 
	{
		switch (now_mode)
		{
			case DefLogDegNone:
				if (iInf == DefInfLog)
				{
					fp.WriteLine( strMsg );
				}
				break;
			case DefLogDegDspPrt:
				if (iTyp == DefTypNor)
				{
					Console.WriteLine(strMsg);
				}
				else
				{
					Console.Error.WriteLine(strMsg);
				}
				if (iInf == DefInfDeg)
				{
					fp.Write("DBG:");
				}
				fp.WriteLine(strMsg);
				break;
			case DefLogDegPrt:
				if (iInf == DefInfDeg)
				{
					fp.Write("DBG:");
				}
				fp.WriteLine(strMsg);
				break;
			case DefLogNone:
				break;
			default:
				break;
		} // end of switch (now_mode)
	}

	/// <summary>
	/// Routes messages the same way as PrintLog, but never adds the DBG: prefix.
	/// </summary>
	private void PutLog(int iInf, int iTyp, string strMsg)
	{
		switch (now_mode)
		{
			case DefLogDegNone:
				if (iInf == DefInfLog)
				{
					fp.WriteLine( strMsg );
				}
				break;
			case DefLogDegDspPrt:
				if (iTyp == DefTypNor)
				{
					Console.WriteLine(strMsg);
				}
				else
				{
					Console.Error.WriteLine(strMsg);
				}
				fp.WriteLine(strMsg);
				break;
			case DefLogDegPrt:
				fp.WriteLine(strMsg);
				break;
			case DefLogNone:
				break;
			default:
				break;
		} // end of switch (now_mode)
	}
}

}
