// A game script's part, run against the Unity stand-in: it lays the view out, opens and closes it,
// then prints each call that would have crossed to Java.
using System;
using UnityEngine;
using GalriRex.ToolKit.Question;

public static class Example
{
    public static void Main(string[] args)
    {
        Application.platform = RuntimePlatform.Android;
        Android.SetQuestionViewLayout(new Android.QuestionViewLayout(0, 40, 0, 0, 1, 11));
        Android.SetCloseQuestionViewCallback(() => Console.WriteLine("closed"));
        Android.OpenQuestionView(args[0], args[1], error => Console.WriteLine("error: " + error));
        Android.CloseQuestionView();
        foreach (var call in AndroidJavaObject.Crossed)
        {
            Console.WriteLine(string.Join(" ", call));
        }
    }
}
