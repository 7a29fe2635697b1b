package io.galrirex.questionwebview;

public interface BackendQuestionWebViewCallback {
    void onError(String message);

    void onCloseQuestionView();
}
