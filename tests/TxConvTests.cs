/*
 * Tests TxConv by building converters from rule pairs through MakeConv, sometimes adding list
 * entries and InitConvInf settings, then running ConvText or ConvTextDiff on in-memory lines and
 * checking output lines, return codes and start indexes.
 */
using System.Collections.Generic;
using System.IO;
using CytaRio;
using Xunit;

namespace Tests
{

public class TxConvTests
{
	/// <summary>
	/// Builds a converter from pairs of rule source and replacement.
	/// </summary>
	private static TxConv MakeConv(params string[] vRules)
	{
		TxConv conv = new TxConv();
		// Steps two at a time, so vRules needs an even count; an odd count would read past the end
		// on the last pair.
		for (int iLoop = 0; iLoop < vRules.Length; iLoop += 2)
		{
			stTxtRule rule;
			rule.srcstr = vRules[iLoop];
			rule.repstr = vRules[iLoop + 1];
			conv.pConvInf.addRule(rule);
		}
		return conv;
	}

	[Fact]
	public void ConvTextReplacesMatchedLinesAndPassesOthers()
	{
		TxConv conv = MakeConv("^a=(\\d+)$", "A is $1");
		List<string> vDstStr;

		Assert.Equal(0, conv.ConvText(new List<string> { "a=1", "b=2", "a=3" }, out vDstStr));
		Assert.Equal(new[] { "A is 1", "b=2", "A is 3" }, vDstStr);
	}

	[Fact]
	public void ConvTextDiffLoopsOncePerListEntry()
	{
		TxConv conv = MakeConv("^v$", "%%%LIST,1%%%-%%%EXTRA,2%%%");
		stTxtList list;
		list.liststr = "x,y";
		conv.pConvInf.addList(list);
		list.liststr = "p,q";
		conv.pConvInf.addList(list);
		conv.pConvInf.txtListFnd = 1;
		List<string> vDstStr;
		List<int> vDifLst;

		conv.ConvTextDiff(new List<string> { "v", "w" }, out vDstStr, out vDifLst);
		// Two list entries give two passes over both lines, so "v" becomes "x-y" and then "p-q",
		// while "w" passes unchanged in each pass; 0 and 2 are where each pass starts in vDstStr.
		Assert.Equal(new[] { "x-y", "w", "p-q", "w" }, vDstStr);
		Assert.Equal(new[] { 0, 2 }, vDifLst);
	}

	[Theory]
	[InlineData("ON", new[] { "# foo", "foo!" })]
	[InlineData("OFF", new[] { "foo!" })]
	public void GetHeaderFeedsValAndHidesLinesByDpose(string vDpose, string[] vExpect)
	{
		// The first rule keeps the header's word under key 0, and the VAL marker reads it back:
		// "foo!".
		TxConv conv = MakeConv("^# (\\w+)", "%%%GET,0,$1%%%", "^val$", "%%%VAL,0%%%!");
		conv.InitConvInf("OFF", "ON", "ON", vDpose);
		List<string> vDstStr;

		// "plain" matches no rule and is missing from both expected results, while "# foo" stays
		// only when the fourth setting is "ON".
		conv.ConvText(new List<string> { "# foo", "plain", "val" }, out vDstStr);
		Assert.Equal(vExpect, vDstStr);
	}

	[Fact]
	public void DispOffDropsUnconvertedAndLineOnDropsEmpty()
	{
		TxConv conv = MakeConv("^a$", "A", "^e$", "");
		conv.InitConvInf("ON", "OFF", "ON", "ON");
		List<string> vDstStr;

		conv.ConvText(new List<string> { "a", "b", "e" }, out vDstStr);
		// "b" matches no rule and "e" converts to an empty line, and both are expected to be
		// dropped.
		Assert.Equal(new[] { "A" }, vDstStr);
	}

	[Theory]
	[InlineData("%%%GET,10,x%%%")]
	[InlineData("%%%VAL,10%%%")]
	public void GetOrValKeyOfTenStopsAndKeepsEarlierLines(string vRepStr)
	{
		TxConv conv = MakeConv("^a$", "A", "^stop$", vRepStr);
		List<string> vDstStr;

		// Key 10 is expected to return -2 and stop at "stop", so the third line is never output.
		Assert.Equal(-2, conv.ConvText(new List<string> { "a", "stop", "a" }, out vDstStr));
		Assert.Equal(new[] { "A" }, vDstStr);
	}

	[Fact]
	public void ExistsRuleFIleTellsWhetherTheFileIsThere()
	{
		string sPath = Path.GetTempFileName();
		TxConv conv = new TxConv();

		Assert.True(conv.ExistsRuleFIle(sPath));
		File.Delete(sPath);
		Assert.False(conv.ExistsRuleFIle(sPath));
	}
}

}
