using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Text.RegularExpressions;

namespace SelnoRia.Activation
{
 /// <summary>
 /// Class for translation of string from strings.resx 
 /// </summary>
 public class Translator
 {
  static ResourceManager m_resManager;

  /// <summary>
  /// Constructor
  /// </summary>
  static Translator()
  {
   // The base name must match the embedded strings resource path; otherwise every lookup throws
   // and ends in the catch of GetString.
   m_resManager = new ResourceManager(
                "SelnoRia.Activation.Localization.strings", 
    Assembly.GetExecutingAssembly());
  }

  /// <summary>
  /// Gets the string resource manager.
  /// </summary>
  /// <value>The string resource manager.</value>
  public static ResourceManager ResourceManager
  {
   get 
   {
    return m_resManager;
   }
  }

  /// <summary>
  /// Gets the string.
  /// </summary>
  /// <param name="name">String name.</param>
  /// <returns></returns>
  public static string GetString(string name)
  {
   string result;

   try
   {
    // An unknown name yields null, and the Replace calls below then throw, so missing keys also
    // end in the catch.
    result = m_resManager.GetString(name);

    // expand all escaped characters in result
    result = ExpandEscapeChars(result);

   }
   catch(Exception e)
   {
    System.Diagnostics.Trace.WriteLine("String not found: " + name + ", " + e.ToString()); 
    // Callers always get a non-null string, and a missing entry shows its name.
    result = "STRING NOT FOUND: " + name;
   }

   return result;
  }

  private static string ExpandEscapeChars(string s)
  {
   string res = s;

   // Turns the two-character sequences backslash-n and backslash-t stored in the resource into a
   // real newline and tab.
   res = System.Text.RegularExpressions.Regex.Replace(res, @"\\n", "\n");
   res = System.Text.RegularExpressions.Regex.Replace(res, @"\\t", "\t");
   System.Diagnostics.Trace.WriteLine(res);

   return res;
  }

 }
}
