// Stand-in for the product's own setup, which is not part of these sources. Its work is to install
// where it is told: it creates the /DIR folder and records there the /GROUP and /LANG it was given.
using System;
using System.IO;

static class Setup
{
    static void Main(string[] args)
    {
        string folder = null, group = null, language = null;
        foreach (string arg in args)
        {
            if (arg.StartsWith("/DIR=")) folder = arg.Substring(5);
            else if (arg.StartsWith("/GROUP=")) group = arg.Substring(7);
            else if (arg.StartsWith("/LANG=")) language = arg.Substring(6);
        }
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "setup.log"), "GROUP=" + group + "\nLANG=" + language + "\n");
    }
}
