/*
 * Converts an MSI file to XML, or XML back to MSI when a third argument of -r or /r is given,
 * handing the work to Converter and printing any exception instead of letting it escape.
 */
using System;
using System.IO;
using MSIXML;

namespace Cylerio.ObleNix
{
    class MSI2XML
    {
        [MTAThread]
        static void Main(string[] args)
        {
			Console.WriteLine("Cylerio ObleNix MSI-XML Converter");
			if(args.Length < 2)
			{
				Console.WriteLine("Usage: MSI2XML <input file> <output file> [-r]");
				Console.WriteLine(" -r  : Input is XML file, output is MSI file.");
				return;
			}

			try
			{
				// The reverse flag counts only when exactly three arguments are passed, so a
				// fourth argument silently keeps MSI-to-XML mode.
				bool ConvertFromXML = args.Length == 3 && (args[2].ToLower().Equals("-r")||args[2].ToLower().Equals("/r"));

				if(!File.Exists(args[0]))
				{
					Console.WriteLine("Invalid input file specified.");
					return;
				}

				Console.WriteLine("Converting " + args[0] + " to " + args[1] + "...");
				if(!ConvertFromXML)
					Converter.MSIToXML(args[0], args[1], "RAWData");
				else
					Converter.XMLToMSI(args[0], args[1]);
				Console.WriteLine("Conversion successful.");
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex);
				Console.WriteLine("Conversion failed.");
				return;
			}
        }
    }
}
