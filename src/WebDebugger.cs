using UnityEngine;
using UnityEngine.UI;

public static class WebDebugger
{
  //Esta clase envia información a un servidor local para ayudar a comprender problemas
 public static string server = "192.168.0.101:8989";
 public static void log(string content)
{
UnityEngine.Debug.Log(content);
// Escaped so the text can be sent as part of the URL path.
content = System.Uri.EscapeDataString(content);
string makewww = "http://"+server+"/"+content;
 WWW debug = new WWW(makewww);
}
}
