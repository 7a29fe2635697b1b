package io.galrirex.questionwebview;

import static android.view.ViewGroup.LayoutParams.MATCH_PARENT;

import android.app.Activity;
import android.net.Uri;
import android.text.TextUtils;
import android.view.ViewGroup;
import android.webkit.WebView;
import android.webkit.WebViewClient;
import android.widget.Button;
import android.widget.FrameLayout;
import android.widget.LinearLayout;
import java.io.File;
import java.io.FileWriter;
import java.io.IOException;

public class BackendQuestionWebView {
    /** The question service outside this project that the page sends the two values to. */
    static final String QUESTION_URL = "https://question.example/";

    public static Activity mainActivity;
    private static BackendQuestionWebView instance;

    private int leftMargin, topMargin, rightMargin, bottomMargin;
    private int buttonWeight = 1;
    private int viewWeight = 11;
    private LinearLayout questionView;
    private BackendQuestionWebViewCallback callback;

    public static BackendQuestionWebView getInstance() {
        if (instance == null) {
            instance = new BackendQuestionWebView();
        }
        return instance;
    }

    public void setWebViewLayout(int leftMargin, int topMargin, int rightMargin, int bottomMargin,
            int buttonWeight, int viewWeight) {
        this.leftMargin = leftMargin;
        this.topMargin = topMargin;
        this.rightMargin = rightMargin;
        this.bottomMargin = bottomMargin;
        this.buttonWeight = buttonWeight;
        this.viewWeight = viewWeight;
    }

    public void openWebView(String folderPath, String questionAuthorize, String myInDate,
            BackendQuestionWebViewCallback callback) {
        this.callback = callback;
        mainActivity.runOnUiThread(() -> {
            File page = new File(new File(mainActivity.getFilesDir(), folderPath), "question.html");
            page.getParentFile().mkdirs();
            try (FileWriter writer = new FileWriter(page)) {
                writer.write("<body onload='document.forms[0].submit()'><form method='post' action='" + QUESTION_URL
                        + "'><input type='hidden' name='questionAuthorize' value='" + TextUtils.htmlEncode(questionAuthorize)
                        + "'><input type='hidden' name='myInDate' value='" + TextUtils.htmlEncode(myInDate) + "'></form>");
            } catch (IOException e) {
                callback.onError(e.toString());
                return;
            }
            Button closeButton = new Button(mainActivity);
            closeButton.setText("X");
            closeButton.setOnClickListener(v -> closeWebView());
            WebView webView = new WebView(mainActivity);
            webView.getSettings().setJavaScriptEnabled(true);
            webView.getSettings().setAllowFileAccess(true);
            webView.setWebViewClient(new WebViewClient() {
                @Override
                public void onReceivedError(WebView view, int errorCode, String description, String failingUrl) {
                    callback.onError(description);
                }
            });
            questionView = new LinearLayout(mainActivity);
            questionView.setOrientation(LinearLayout.VERTICAL);
            questionView.addView(closeButton, new LinearLayout.LayoutParams(MATCH_PARENT, 0, buttonWeight));
            questionView.addView(webView, new LinearLayout.LayoutParams(MATCH_PARENT, 0, viewWeight));
            FrameLayout.LayoutParams params = new FrameLayout.LayoutParams(MATCH_PARENT, MATCH_PARENT);
            params.setMargins(leftMargin, topMargin, rightMargin, bottomMargin);
            mainActivity.addContentView(questionView, params);
            webView.loadUrl(Uri.fromFile(page).toString());
        });
    }

    public void closeWebView() {
        mainActivity.runOnUiThread(() -> {
            if (questionView == null) {
                return;
            }
            ((ViewGroup) questionView.getParent()).removeView(questionView);
            questionView = null;
            callback.onCloseQuestionView();
        });
    }
}
