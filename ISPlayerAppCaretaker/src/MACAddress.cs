/*
 * Runs ipconfig /all and scrapes its text output: Get takes the value after the first line
 * containing "Physical", GetIPAddress the value after the first line containing "IPv4". Both
 * return an empty string when no such line exists, the line does not split into exactly two parts
 * on ": ", or anything throws.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace ISPlayerAppCaretaker
{
	public static class MACAddress
	{

		public static string Get()
		{
			try
			{
				String str = GetIpconfig();
                String[] rslt = str.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
				var query = rslt.Where(x => x.Contains("Physical") == true);
				string line = query.FirstOrDefault();
                // When no line matches, line is null, so this Split throws and the catch returns
                // an empty string.
                String[] result = line.Split(new string[] { ": " }, StringSplitOptions.RemoveEmptyEntries);
				if ((result.Count() != 2))
				{
					return "";
				}
				string macAddr = result[1].Trim();
				return macAddr;
			}
			catch (Exception)
			{
				return "";
			}
		}

		public static string GetIPAddress()
		{
			string IPAddress = "";
			try
			{
				String str = GetIpconfig();
                String[] rslt = str.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
				var query = rslt.Where(x => x.Contains("IPv4") == true);
				string line = query.FirstOrDefault();
                String[] result = line.Split(new string[] { ": " }, StringSplitOptions.RemoveEmptyEntries);
				if ((result.Count() != 2))
				{
					return "";
				}
				string ip = result[1].Trim();
				// Keeps only the text before the first '(', dropping any parenthesised suffix that
				// ipconfig appends after the address value.
				rslt = ip.Split('(');
				IPAddress = rslt[0];
			}
			catch (Exception)
			{
				IPAddress = "";
			}
			return IPAddress;
		}

		static string GetIpconfig()
		{
			Process process = new Process();
			process.StartInfo.UseShellExecute = false;
			process.StartInfo.RedirectStandardOutput = true;
			process.StartInfo.FileName = "ipconfig.exe";
			process.StartInfo.Arguments = "/all";
			process.Start();
			// Reads all output before WaitForExit, so a full redirected output pipe cannot stall
			// the child process.
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}


	}
}
