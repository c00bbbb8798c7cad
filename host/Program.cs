using System;

static class Program
{
	static int Main(string[] args)
	{
		Console.WriteLine("host: levels come with the host issue");
		return 0;
	}
}
