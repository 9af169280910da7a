// Stand-in for the game's database exporter (Tools\Exporter.exe), called as
//   Exporter.exe -input "<from>" -output "<to>" -ToXML | -FromXML
// Its .cdb format is the export XML compressed with GZipStream: -ToXML decompresses a .cdb into
// export XML, -FromXML compresses export XML into a .cdb.
using System;
using System.IO;
using System.IO.Compression;

namespace Exporter
{
	static class Program
	{
		static int Main(string[] args)
		{
			string input = null, output = null, mode = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "-input" && i + 1 < args.Length) input = args[++i];
				else if (args[i] == "-output" && i + 1 < args.Length) output = args[++i];
				else if (args[i] == "-ToXML" || args[i] == "-FromXML") mode = args[i];
			}
			if (input == null || output == null || mode == null)
			{
				Console.Error.WriteLine("usage: Exporter -input <from> -output <to> -ToXML|-FromXML");
				return 2;
			}
			using (FileStream from = File.OpenRead(input))
			using (FileStream to = File.Create(output))
			{
				if (mode == "-ToXML")
					using (GZipStream unzip = new GZipStream(from, CompressionMode.Decompress))
						unzip.CopyTo(to);
				else
					using (GZipStream zip = new GZipStream(to, CompressionMode.Compress))
						from.CopyTo(zip);
			}
			return 0;
		}
	}
}
