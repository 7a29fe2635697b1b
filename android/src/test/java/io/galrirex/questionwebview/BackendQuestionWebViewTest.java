package io.galrirex.questionwebview;

import static org.junit.Assert.*;
import static org.robolectric.Shadows.shadowOf;

import android.app.Activity;
import android.net.Uri;
import android.view.ViewGroup;
import android.webkit.WebView;
import android.widget.FrameLayout;
import android.widget.LinearLayout;
import java.io.File;
import java.nio.file.Files;
import java.util.ArrayList;
import java.util.List;
import org.junit.Before;
import org.junit.Test;
import org.junit.runner.RunWith;
import org.robolectric.Robolectric;
import org.robolectric.RobolectricTestRunner;

/** Does Unity's part: sets mainActivity, then calls the plugin as src/Android.cs does. */
@RunWith(RobolectricTestRunner.class)
public class BackendQuestionWebViewTest {
    private final List<String> calls = new ArrayList<>();
    private Activity activity;
    private ViewGroup content;

    @Before
    public void setMainActivity() {
        activity = Robolectric.buildActivity(Activity.class).setup().get();
        content = activity.findViewById(android.R.id.content);
        BackendQuestionWebView.mainActivity = activity;
    }

    private LinearLayout open() {
        BackendQuestionWebView.getInstance().openWebView("/GalriRex/QuestionHtml/", "a\"uth", "inDate",
                new BackendQuestionWebViewCallback() {
                    public void onError(String message) {
                        calls.add(message);
                    }

                    public void onCloseQuestionView() {
                        calls.add("closed");
                    }
                });
        return (LinearLayout) content.getChildAt(content.getChildCount() - 1);
    }

    @Test
    public void openWritesPageAndShowsItWithLayout() throws Exception {
        BackendQuestionWebView.getInstance().setWebViewLayout(10, 20, 30, 40, 2, 9);
        LinearLayout view = open();
        File page = new File(activity.getFilesDir(), "GalriRex/QuestionHtml/question.html");
        String html = Files.readString(page.toPath());
        assertTrue(html, html.contains(BackendQuestionWebView.QUESTION_URL) && html.contains("'a&quot;uth'")
                && html.contains("'inDate'"));
        FrameLayout.LayoutParams margins = (FrameLayout.LayoutParams) view.getLayoutParams();
        assertEquals(List.of(10, 20, 30, 40),
                List.of(margins.leftMargin, margins.topMargin, margins.rightMargin, margins.bottomMargin));
        assertEquals(2f, ((LinearLayout.LayoutParams) view.getChildAt(0).getLayoutParams()).weight, 0);
        assertEquals(9f, ((LinearLayout.LayoutParams) view.getChildAt(1).getLayoutParams()).weight, 0);
        assertEquals(Uri.fromFile(page).toString(), shadowOf((WebView) view.getChildAt(1)).getLastLoadedUrl());
        assertEquals(List.of(), calls);
    }

    @Test
    public void closeAndCloseButtonRemoveViewAndNotify() {
        open();
        BackendQuestionWebView.getInstance().closeWebView();
        open().getChildAt(0).performClick();
        assertEquals(0, content.getChildCount());
        assertEquals(List.of("closed", "closed"), calls);
    }

    @Test
    public void loadFailureAndFailedWriteReachOnError() throws Exception {
        WebView webView = (WebView) open().getChildAt(1);
        shadowOf(webView).getWebViewClient().onReceivedError(webView, -2, "net::ERR_NAME_NOT_RESOLVED", "");
        File page = new File(activity.getFilesDir(), "GalriRex/QuestionHtml/question.html");
        assertTrue(page.delete() && page.mkdir());
        open();
        assertEquals(1, content.getChildCount());
        assertEquals("net::ERR_NAME_NOT_RESOLVED", calls.get(0));
        assertTrue(calls.toString(), calls.get(1).startsWith("java.io.FileNotFoundException"));
    }
}
