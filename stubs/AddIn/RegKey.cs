// Stand-in for the add-in's licence key generator, which is not in the sources. It always refuses:
// Generate() throws, so no key is ever made and Setup.IsRegistered() stays false.
using System;

namespace lanleRa.SmartPost2016
{
    public class RegKey
    {
        public RegKey(string siteName, int reserved1, int reserved2, string version, bool checkKey)
        {
        }

        public string Generate()
        {
            throw new NotSupportedException("The licence key generator is not part of this build.");
        }
    }
}
