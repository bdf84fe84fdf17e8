// Stand-in for the web view plugin that plays the HTML5 machines: it prints each script sent to the page.
using System;

public class WebViewObject
{
    public void EvaluateJS(string js)
    {
        Console.WriteLine("web view: " + js);
    }
}
