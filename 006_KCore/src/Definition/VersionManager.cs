 /*
  * Builds a version string from the assembly version followed by the file version with its dots
  * removed. A fixed string is returned instead when that combination equals the default one or
  * when any step throws.
  */
 using System;
 using System.Diagnostics;
 using System.Reflection;

 namespace K.Core.Definition 
 {
     public static class VersionManager
     {
         public static string Version 
         {
             get {
                 try
                 {
                     Assembly assembly = Assembly.GetExecutingAssembly();
                     var version = assembly.GetName().Version;
                     var version2 = FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion;
                     version2 = version2.Replace(".", "");
                     string versionTotal = string.Format("{0}.{1}", version, version2);
                     if (versionTotal == "1.0.0.0.1000")
                     {
                         return "2.0.5.0.24092401";
                     }
                     else
                     {
                         return versionTotal;
                     }
                 }
                 catch(Exception)
                 {
                     return "2.0.5.0.24092401";
                 }
             }
         }
     }
 }
