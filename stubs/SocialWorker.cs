// Stand-in for the SocialWorker sharing plug-in, which cannot be had here: nothing is posted. It
// prints what it was asked to post, and whether the image file exists.
using System;
using System.IO;

namespace SWorker
{
    public static class SocialWorker
    {
        public static void PostFacebook(string imagePath)
        {
            Console.WriteLine("SocialWorker: Facebook post of " + Describe(imagePath));
        }

        public static void PostTwitter(string message, string imagePath)
        {
            Console.WriteLine("SocialWorker: Twitter post \"" + message.Replace("\n", "\\n") + "\" with " + Describe(imagePath));
        }

        private static string Describe(string imagePath)
        {
            return imagePath + (File.Exists(imagePath) ? " (exists)" : " (missing)");
        }
    }
}
