using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CytaRio;

namespace Example
{

/// <summary>
/// Converts the lines of the text file named on the command line, once for each of two list
/// entries, and writes the result to the console and to example.log.
/// </summary>
public class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.Error.WriteLine("usage: Example.exe FILE");
			return 1;
		}

		TxConv conv = new TxConv();
		conv.InitConvInf("OFF", "ON", "ON", "ON");

		stTxtRule rule;
		// "host: NAME" is a header: its name is kept under key 0 for the VAL markers below it.
		rule.srcstr = "^host: (\\w+)";
		rule.repstr = "%%%GET,0,$1%%%";
		conv.pConvInf.addRule(rule);
		// "port" lines take the port of the current list entry and the header's name.
		rule.srcstr = "^port=(\\d+)";
		rule.repstr = "%%%VAL,0%%%:%%%LIST,1%%% (was $1)";
		conv.pConvInf.addRule(rule);

		stTxtList list;
		list.liststr = "8080,dev";
		conv.pConvInf.addList(list);
		list.liststr = "80,prod";
		conv.pConvInf.addList(list);
		conv.pConvInf.txtListFnd = 1;

		List<string> vSrcStr = new List<string>(File.ReadAllLines(args[0], Encoding.GetEncoding("Shift_jis")));
		List<string> vDstStr;
		int rt = conv.ConvText(vSrcStr, out vDstStr);

		LogCtrl log = new LogCtrl();
		log.LogInit("example.log");
		log.LogOpen(LogCtrl.DefLogDegDspPrt);
		foreach (string sLine in vDstStr)
		{
			log.LogfPrint(LogCtrl.DefInfLog, LogCtrl.DefTypNor, sLine);
		}
		log.LogClose();
		return rt;
	}
}

}
