/*
 * Drives the static Android question-view class against the Unity stub and reads back what would
 * have crossed to Java from the shared AndroidJavaObject.Crossed log. Each test checks the
 * arguments and order of those calls, the callback proxy handed to openWebView, or that misuse is
 * reported or thrown with nothing crossing. SetUp puts every test back on Android with no close
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using UnityEngine;
using GalriRex.ToolKit.Question;

[TestFixture]
public class AndroidTests
{
    private const string plugin = "io.galrirex.questionwebview.BackendQuestionWebView.";
    /// <summary>
    /// Aliases the static log, which is shared by every test and never cleared, so tests only
    /// inspect Last(), search by name or compare Count before and after.
    /// </summary>
    private readonly List<object[]> crossed = AndroidJavaObject.Crossed;
    private readonly List<string> errors = new List<string>();

    [SetUp]
    public void OnAndroid()
    {
        // otherPlatformError keeps the platform read at first use: make that off Android.
        Android.SetCloseQuestionViewCallback(null);
        // Restored each time because the misuse test switches to WindowsEditor.
        Application.platform = RuntimePlatform.Android;
        errors.Clear();
    }

    private Android.BackendQuestionWebViewCallback Open(Android.QuestionOnErrorCallback onError)
    {
        Android.OpenQuestionView("auth", "inDate", onError);
        // An openWebView entry is [name, folder, auth, inDate, proxy], so index 4 is the callback
        // proxy.
        return (Android.BackendQuestionWebViewCallback)crossed.Last()[4];
    }

    [Test]
    public void OpenHandsFolderValuesAndProxy()
    {
        var proxy = Open(errors.Add);
        Assert.AreEqual(new object[] { plugin + "openWebView", "/GalriRex/QuestionHtml/", "auth", "inDate", proxy }, crossed.Last());
        Assert.AreEqual("io.galrirex.questionwebview.BackendQuestionWebViewCallback", proxy.javaInterface);
        Assert.IsEmpty(errors);
    }

    [Test]
    public void LayoutValuesCrossInOrder()
    {
        Android.SetQuestionViewLayout(new Android.QuestionViewLayout(1, 2, 3, 4, 5, 6));
        Assert.AreEqual(new object[] { plugin + "setWebViewLayout", 1, 2, 3, 4, 5, 6 }, crossed.Last());
    }

    [Test]
    public void CloseCrossesAndNoticeReachesSetCallbackUntilNull()
    {
        var proxy = Open(errors.Add);
        int closed = 0;
        Android.SetCloseQuestionViewCallback(() => closed++);
        Android.CloseQuestionView();
        Assert.AreEqual(new object[] { plugin + "closeWebView" }, crossed.Last());
        // Calling the proxy directly stands in for Java's notice; after the callback is set to
        // null the second notice changes nothing, so closed stays 1.
        proxy.onCloseQuestionView();
        Android.SetCloseQuestionViewCallback(null);
        proxy.onCloseQuestionView();
        Assert.AreEqual(1, closed);
    }

    [Test]
    public void ErrorReachesLatestOpensCallback()
    {
        // This first handler fails the test if reached: an error through the old proxy must reach
        // only the handler of the latest open.
        var proxy = Open(message => Assert.Fail(message));
        Open(errors.Add);
        proxy.onError("page failed");
        Assert.AreEqual(new[] { "page failed" }, errors);
    }

    [Test]
    public void MainActivityIsSetOnceBeforeGetInstance()
    {
        Android.CloseQuestionView();
        Android.CloseQuestionView();
        var names = crossed.Select(c => (string)c[0]).ToList();
        int set = names.IndexOf(plugin + "mainActivity");
        // The argument is the object GetStatic built, whose ToString gives the class and field
        // name.
        Assert.AreEqual("com.unity3d.player.UnityPlayer.currentActivity", crossed[set][1].ToString());
        Assert.AreEqual(set, names.LastIndexOf(plugin + "mainActivity"));
        // With two closes, a getInstance after the first would move its last index past set + 1.
        Assert.AreEqual(set + 1, names.LastIndexOf(plugin + "getInstance"));
    }

    [Test]
    public void MisuseThrowsOrIsReportedAndNothingCrosses()
    {
        int before = crossed.Count;
        Android.OpenQuestionView("", "inDate", errors.Add);
        Android.OpenQuestionView("auth", null, errors.Add);
        Application.platform = RuntimePlatform.WindowsEditor;
        Android.OpenQuestionView("auth", "inDate", errors.Add);
        var otherPlatform = "Backend Question do not support [WindowsEditor]";
        Assert.AreEqual(new[] { "questionAuthorize is empty or bad value", "myInDate is empty or bad value", otherPlatform }, errors);
        // Off Android, close and layout throw the same message that open reports through its
        // callback.
        Assert.AreEqual(otherPlatform, Assert.Throws<Exception>(Android.CloseQuestionView).Message);
        Assert.AreEqual(otherPlatform, Assert.Throws<Exception>(() => Android.SetQuestionViewLayout(new Android.QuestionViewLayout())).Message);
        Assert.Throws<Exception>(() => Android.OpenQuestionView("auth", "inDate", null));
        // Unchanged count shows that none of the rejected calls crossed.
        Assert.AreEqual(before, crossed.Count);
    }
}
