/*
 * Opens and closes a native Android question web view through Unity's Java bridge. The Java class
 * is loaded lazily and given the current Unity activity, and a singleton instance is fetched from
 * it; the public methods check the platform and then call that instance's methods by name. Native
 * errors and close events come back through an AndroidJavaProxy whose methods forward to static
 * delegates, set by OpenQuestionView and SetCloseQuestionViewCallback.
 */
using System;
using UnityEngine;

namespace GalriRex.ToolKit.Question
{
    /// <summary>
    /// Android 전용 Question View
    /// </summary>
    public static class Android
    {
        private const string androidNameSpaceName = "io.galrirex.questionwebview";
        private const string androidClassName = "io.galrirex.questionwebview.BackendQuestionWebView";
        /// <summary>
        /// Name of the Java interface the callback proxy implements; AndroidJavaProxy binds to it
        /// by this exact string.
        /// </summary>
        private const string androidCallbackFunctionName = "io.galrirex.questionwebview.BackendQuestionWebViewCallback";

        private static AndroidJavaClass backendWebviewPluginClass;
        private static AndroidJavaObject backendWebviewPluginInstance;
        
        /// <summary>
        /// 네이티브 Plugin 의 콜백 Proxy.<br/>
        /// Proxy를 생성해야 Plugin 에서 OnErrorCallback 호출 가능
        /// </summary>
        private static BackendQuestionWebViewCallback _callbackInstance;

        public delegate void QuestionOnErrorCallback(string error);
        public delegate void QuestionOnCloseQuestionViewCallback();

        /// <summary>
        /// Replaced on every OpenQuestionView call; the proxy reads it when the native side reports
        /// an error, so the latest callback wins.
        /// </summary>
        private static QuestionOnErrorCallback OnErrorCallback;
        /// <summary>
        /// Stays null until SetCloseQuestionViewCallback runs, and a null value makes close events
        /// drop silently in the proxy.
        /// </summary>
        private static QuestionOnCloseQuestionViewCallback OnCloseQuestionViewCallback;
        
        /// <summary>
        /// 자동으로 생성되는 Html Folder Path
        /// </summary>
        private const string folderPath = "/GalriRex/QuestionHtml/";

        private static AndroidJavaClass BackendWebViewPluginClass
        {
            get
            {
                // The static field mainActivity is set to Unity's current activity only on the
                // first access, before any static call, so getInstance finds the activity already
                // set. After that the cached class is reused and the activity is not refreshed.
                if (backendWebviewPluginClass == null)
                {
                    backendWebviewPluginClass = new AndroidJavaClass(androidClassName);

                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    var activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    backendWebviewPluginClass.SetStatic<AndroidJavaObject>("mainActivity", activityContext);
                }

                return backendWebviewPluginClass;
            }
        }

        /// <summary>
        /// Java Plugin Instance
        /// </summary>
        private static AndroidJavaObject PluginInstance
        {
            get
            {
                // getInstance is called once; later calls reuse the cached Java object, so every
                // method talks to the same native instance.
                if (backendWebviewPluginInstance == null)
                {
                    backendWebviewPluginInstance =
                        BackendWebViewPluginClass.CallStatic<AndroidJavaObject>("getInstance");
                }

                return backendWebviewPluginInstance;
            }
        }
        
        /// <summary>
        /// QuestionView의 레이아웃을 설정합니다.
        /// </summary>
        public static void SetQuestionViewLayout(QuestionViewLayout questionViewLayout)
        {
            // Unlike OpenQuestionView, an unsupported platform is thrown to the caller here rather
            // than reported through a callback.
            if (Application.platform != RuntimePlatform.Android)
                throw new Exception(otherPlatformError);

            // The six ints go in this order, and the Java method is matched by name and argument
            // types, so reordering or changing types breaks the call.
            PluginInstance.Call("setWebViewLayout", questionViewLayout.leftMargin, questionViewLayout.topMargin,
                questionViewLayout.rightMargin, questionViewLayout.bottomMargin, questionViewLayout.buttonWeight, questionViewLayout.viewWeight);
        }
        
        /// <summary>
        /// QuestionView 를 오픈합니다.
        /// </summary>
        /// <param name="questionAuthorize">questionAuthorize</param>
        /// <param name="myInDate">inDate</param>
        /// <param name="questionOnErrorCallback">콜백함수</param>
        public static void OpenQuestionView(string questionAuthorize, string myInDate, QuestionOnErrorCallback questionOnErrorCallback)
        {
            // Checked outside the try block because the catch block reports failures through this
            // same callback.
            if (questionOnErrorCallback == null)
            {
                throw new Exception("questionOnErrorCallback is null");
            }
            
            // Any exception in this block, whether from the platform check, the argument checks or
            // the JNI call, becomes a message passed to the callback instead of propagating.
            try
            {
                if (Application.platform != RuntimePlatform.Android)
                    throw new Exception(otherPlatformError);

                if (string.IsNullOrEmpty(questionAuthorize))
                {
                    throw new Exception("questionAuthorize is empty or bad value");
                }
                if (string.IsNullOrEmpty(myInDate))
                {
                    throw new Exception("myInDate is empty or bad value");
                }
            
                OnErrorCallback = questionOnErrorCallback;
                // A new proxy is created on each open; because it forwards to the static
                // delegates, any older proxy still held natively also reaches the current
                // callbacks.
                _callbackInstance = new BackendQuestionWebViewCallback();

                PluginInstance.Call("openWebView", folderPath, questionAuthorize, myInDate,  _callbackInstance);
            }
            catch (Exception e)
            {
                questionOnErrorCallback.Invoke(e.Message);
            }
        }

        /// <summary>
        /// Layout values passed unchanged to the native setWebViewLayout call; the parameterless
        /// constructor sets the same values as the field initializers, with margins 0, button
        /// weight 1 and view weight 11.
        /// </summary>
        public class QuestionViewLayout
        {
            // custom
            public int leftMargin = 0;              // left margin
            public int topMargin = 0;               // top margin
            public int rightMargin = 0;             // right margin
            public int bottomMargin = 0;            // bottom margin
            public int buttonWeight = 1;            // close button weight
            public int viewWeight = 11;             // view weight

            public QuestionViewLayout()
            {
                leftMargin = 0;
                topMargin = 0;
                rightMargin = 0;
                bottomMargin = 0;
                buttonWeight = 1;
                viewWeight = 11;
            }
            
            /// <summary>
            /// No validation is done, so negative or zero values are sent to the native side as
            /// given.
            /// </summary>
            public QuestionViewLayout(int leftMargin, int topMargin, int rightMargin, int bottomMargin, int buttonWeight, int viewWeight)
            {
                this.leftMargin = leftMargin;
                this.topMargin = topMargin;
                this.rightMargin = rightMargin;
                this.bottomMargin = bottomMargin;
                this.buttonWeight = buttonWeight;
                this.viewWeight = viewWeight;
            }
        }
        
        /// <summary>
        /// QuestionView 를 닫습니다.
        /// </summary>
        public static void CloseQuestionView()
        {
            if (Application.platform != RuntimePlatform.Android)
                throw new Exception(otherPlatformError);

            PluginInstance.Call("closeWebView");
        }
        
        /// <summary>
        /// QuestionView 가 닫혔을때 실행됩니다.
        /// </summary>
        /// <param name="questionOnCloseQuestionViewCallback">콜백함수</param>
        public static void SetCloseQuestionViewCallback(QuestionOnCloseQuestionViewCallback questionOnCloseQuestionViewCallback)
        {
            // Passing null clears the callback; the value persists across later opens and closes.
            OnCloseQuestionViewCallback = questionOnCloseQuestionViewCallback;
        }
        
        public class BackendQuestionWebViewCallback : AndroidJavaProxy
        {
            public BackendQuestionWebViewCallback() : base(androidCallbackFunctionName)
            {
            }

            /// <summary>
            /// Invoked by the native side by method name, so this name must match the Java
            /// interface method exactly.
            /// </summary>
            public void onError(string message)
            {
                OnErrorCallback?.Invoke(message);
            }
            
            /// <summary>
            /// Also dispatched by name from Java; forwards to whatever close callback is currently
            /// set.
            /// </summary>
            public void onCloseQuestionView()
            {
                OnCloseQuestionViewCallback?.Invoke();
            }
        }
        
        
        /// <summary>
        /// A static field initializer, so the platform name is captured once when the class is
        /// first initialized.
        /// </summary>
        private static string otherPlatformError = "Backend Question do not support [" + Application.platform + "]";
    }   
}
