/*
 * Provides the fluent base for JSON API calls and the response envelope they deserialize into. A
 * subclass names its endpoint through GetMethodName, and the constructor turns that name into the
 * RequestUri "api/<name>". Callers chain setters that write into one lazily created HttpParams or
 * into callback fields, then finish with OnComplete, which runs RequestObject. RequestObject sends
 * _request through HttpService, classifies the returned envelope, and posts one of the completed,
 * no-result or error callbacks to the main thread, each followed by the finish callback. Post and
 * Get skip the wait UI and the callbacks and return their results directly.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Shared.Connect.Constant;
using Shared.Connect.Model;
using Shared.Core.Dialog;
using Shared.Core.Log;
using Shared.Core.Resources;
using Shared.Core.Widget;
using Xamarin.Essentials;

namespace Shared.Connect.Http.Core
{
    /// <summary>
    /// Envelope whose Data holds the payload; ErrorCode and Message come from HttpResponseNoData.
    /// </summary>
    public class HttpResponse<T> : HttpResponseNoData
    {
        [JsonProperty("Data")]
        public T Data { get; set; }
    }

    /// <summary>
    /// Status part of each envelope; RequestObject treats any ErrorCode other than NoError as a
    /// failure.
    /// </summary>
    public class HttpResponseNoData
    {
        [JsonProperty("ErrorCode")]
        public ErrorCode ErrorCode { get; set; }

        [JsonProperty("Message")]
        public string Message { get; set; }
    }

    public abstract class HttpJsonAction<TRequest, TResult> where TRequest : class, new() where TResult : class, new()
    {
        /// <summary>
        /// _noResultAction also gates the no-result paths. Without it, a null response is reported
        /// as an error and the IsNoResult predicate is never consulted.
        /// </summary>
        protected Action<HttpResponse<TResult>> _noResultAction;
        /// <summary>
        /// Both predicates are checked against the parsed envelope before its ErrorCode, so they
        /// can reject or divert a response the server marked NoError.
        /// </summary>
        protected Predicate<HttpResponse<TResult>> _isFail;
        protected Predicate<HttpResponse<TResult>> _isNoResult;
        protected Action _finishAction;
        private HttpParams _httpParams;
        protected TRequest _request;
        /// <summary>
        /// Invoked at the very start of RequestObject, before the wait UI appears.
        /// </summary>
        protected Action _startAction;

        /// <summary>
        /// When no start action is set but waiting is on, the getter builds one that shows the wait
        /// dialog or the wait circle. OnStart stores its action through the setter.
        /// </summary>
        protected Action StartAction
        {
            get
            {
                if (_startAction != null) return _startAction;
                if (!_isWaiting) return null;

                return async () =>
                {
                    if (!string.IsNullOrWhiteSpace(_waitingMessage))
                        await WaitDialog.Show(_waitingMessage);
                    else
                        await WaitCircle.Show();
                };
            }
            set => _startAction = value;
        }

        /// <summary>
        /// The virtual GetMethodName is called from the base constructor, so an override runs
        /// before the subclass's own constructor body and must not depend on fields that body sets.
        /// </summary>
        protected HttpJsonAction()
        {
            InitMethodName();
        }

        private void InitMethodName()
        {
            SetMethodName(GetMethodName());
        }

        protected virtual string GetMethodName()
        {
            // Example: UpdateMultiTripStatusController splits on "Controller" into
            // "UpdateMultiTripStatus". A type name without "Controller" is returned whole.
            return GetType().Name.Split(ControllerApi, StringSplitOptions.None)[0];
        }

        protected HttpParams HttpParams
        {
            // Creates the parameters on first read and, on every read, fills a blank Url from
            // NetStore.Current.Http. A null or whitespace Url set earlier is therefore replaced by
            // the current server address at the next access.
            get
            {
                if (_httpParams == null) _httpParams = new HttpParams();

                if (string.IsNullOrWhiteSpace(_httpParams.Url)) _httpParams.Url = NetStore.Current.Http;

                return _httpParams;
            }
            set => _httpParams = value;
        }

        /// <summary>
        /// Setting the same key twice keeps the last value instead of throwing, as Dictionary.Add
        /// would.
        /// </summary>
        public HttpJsonAction<TRequest, TResult> AddHeader(string key, string value)
        {
            if (HttpParams.RequestHeaders == null)
                HttpParams.RequestHeaders = new Dictionary<string, string>(3);
            if (HttpParams.RequestHeaders.ContainsKey(key))
                HttpParams.RequestHeaders[key] = value;
            else
                HttpParams.RequestHeaders.Add(key, value);

            return this;
        }

        public HttpJsonAction<TRequest, TResult> SetTimeout(int timeout)
        {
            HttpParams.Timeout = timeout;
            return this;
        }

        #region DEFINE HEADER REQUEST

        public HttpJsonAction<TRequest, TResult> IsMultiRequest(bool isMulti)
        {
            HttpParams.IsMultiRequest = isMulti;
            return this;
        }

        /// <summary>
        /// Also rewrites RequestUri. The constructor calls this with GetMethodName's result, so a
        /// later call replaces the route set there.
        /// </summary>
        public HttpJsonAction<TRequest, TResult> SetMethodName(string methodName)
        {
            HttpParams.MethodName = methodName;
            HttpParams.RequestUri = "api/" + methodName;
            return this;
        }

        public HttpJsonAction<TRequest, TResult> SetUrl(string url)
        {
            HttpParams.Url = url;
            return this;
        }

        public HttpJsonAction<TRequest, TResult> SetRetry(int count)
        {
            HttpParams.Retry = count;
            return this;
        }

        protected bool _isWaiting;
        protected string _waitingMessage;

        public HttpJsonAction<TRequest, TResult> IsWaiting(bool isWaiting)
        {
            _isWaiting = isWaiting;
            return this;
        }

        public HttpJsonAction<TRequest, TResult> SetWaitingMessage(string msg)
        {
            _waitingMessage = msg;
            return this;
        }

        public HttpJsonAction<TRequest, TResult> OnStart(Action action)
        {
            StartAction = action;
            return this;
        }

        /// <summary>
        /// Writes the field directly; the constructor's SetMethodName call has already created it
        /// through the HttpParams getter. The id is handed back by the three-argument OnComplete.
        /// </summary>
        public HttpJsonAction<TRequest, TResult> OnSubscribeId(int id)
        {
            _httpParams.Id = id;
            return this;
        }

        public HttpJsonAction<TRequest, TResult> OnFinish(Action action)
        {
            _finishAction = action;
            return this;
        }

        public HttpJsonAction<TRequest, TResult> OnNoResult(Action<HttpResponse<TResult>> action)
        {
            _noResultAction = action;
            return this;
        }

        public HttpJsonAction<TRequest, TResult> IsError(Predicate<HttpResponse<TResult>> predicate)
        {
            _isFail = predicate;
            return this;
        }
        public HttpJsonAction<TRequest, TResult> IsNoResult(Predicate<HttpResponse<TResult>> predicate)
        {
            _isNoResult = predicate;
            return this;
        }


        public HttpJsonAction<TRequest, TResult> OnError(Action<ErrorCode, HttpResponse<TResult>> action)
        {
            ErrorAction = action;
            return this;
        }

        /// <summary>
        /// Read only by ProcessErrorAction. When it is unset, errors still run the finish callback.
        /// </summary>
        private Action<ErrorCode, HttpResponse<TResult>> ErrorAction { get; set; }

        #endregion

        public HttpJsonAction<TRequest, TResult> OnSubscribe(TRequest data)
        {
            _request = data;
            return this;
        }

        public async Task OnComplete(Action<TResult> action)
        {
            await RequestObject((result, httpAction) => { action?.Invoke(result); });
        }

        public async Task OnComplete(Action<TResult, HttpJsonAction<TRequest, TResult>> action)
        {
            await RequestObject(action);
        }

        /// <summary>
        /// The third argument is _httpParams.Id as stored by OnSubscribeId, read when the callback
        /// runs.
        /// </summary>
        public async Task OnComplete(Action<TResult, HttpJsonAction<TRequest, TResult>, int> action)
        {
            await RequestObject((result, httpAction) =>
            {
                action?.Invoke(result, this, _httpParams.Id);
            });
        }

        /// <summary>
        /// A null result is replaced by an envelope built from state and its ToName text. The error
        /// callback and then the finish callback run on the main thread.
        /// </summary>
        protected void ProcessErrorAction(ErrorCode state, HttpResponse<TResult> result)
        {
            if (result == null)
                result = new HttpResponse<TResult>
                {
                    ErrorCode = state,
                    Message = state.ToName()
                };

            MainThread.BeginInvokeOnMainThread(() =>
            {
                ErrorAction?.Invoke(state, result);
                _finishAction?.Invoke();
            });
        }

        /// <summary>
        /// Calls _noResultAction without a null check; each caller here checks that it is set
        /// first.
        /// </summary>
        protected void ProcessNoResultAction(HttpResponse<TResult> result)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                _noResultAction(result);
                _finishAction?.Invoke();
            });
        }

        /// <summary>
        /// Request object to server
        /// </summary>
        /// <param name="completedAction"></param>
        /// <returns></returns>
        protected virtual async Task RequestObject(Action<TResult, HttpJsonAction<TRequest, TResult>> completedAction = null)
        {
            // The start hook and the wait UI run outside the try, so an exception from either
            // escapes to the awaiting caller.
            _startAction?.Invoke();
            if (_isWaiting)
            {
                if (!string.IsNullOrWhiteSpace(_waitingMessage))
                    await WaitDialog.Show(_waitingMessage);
                else
                    await WaitCircle.Show();
            }

            try
            {
                var services = new HttpService(HttpParams);
                // _request is whatever OnSubscribe stored, or null if it was never called.
                var response = await services.RequestByJson<HttpResponse<TResult>>(_request);

                // On every path, including both catch blocks, the wait UI is dismissed before any
                // callback.
                if (_isWaiting)
                    await LfPopupPage.DismissAsync();

                // Checks run in a fixed order and stop at the first match: null response, IsError
                // predicate, IsNoResult predicate, then the server's ErrorCode. Example: an
                // envelope with ErrorCode NoError, for which IsNoResult returns true, goes to the
                // no-result callback and never reaches completedAction.
                if (response == null)
                {
                    if(_noResultAction != null)
                    {
                        ProcessNoResultAction(new HttpResponse<TResult>
                            { ErrorCode = ErrorCode.NoResult, Message = Strings.NoResult });
                        return;
                    }
                    
                    ProcessErrorAction(ErrorCode.NullableResult,
                        new HttpResponse<TResult>
                            { ErrorCode = ErrorCode.NullableResult, Message = Strings.SNotServerInFor });

                    return;
                }

                // IsError takes precedence over IsNoResult and reports InvalidData as the state,
                // passing the server's envelope as it is.
                if (_isFail != null && _isFail(response))
                {
                    ProcessErrorAction(ErrorCode.InvalidData, response);
                    return;
                }

                // IsNoResult is ignored unless an OnNoResult handler is also set.
                if (_noResultAction != null && _isNoResult != null && _isNoResult(response))
                {
                    ProcessNoResultAction(response);
                    return;
                }

                // The server's own code becomes the state passed to OnError.
                if (response.ErrorCode != ErrorCode.NoError)
                {
                    ProcessErrorAction(response.ErrorCode, response);
                    return;
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    completedAction?.Invoke(response.Data, this);
                    _finishAction?.Invoke();
                });
            }
            catch (HttpStatusException e)
            {
                if (_isWaiting)
                    await LfPopupPage.DismissAsync();

                // A 404 is reported as NotFoundApi with the ApiNotFound text, and any other status
                // as InvalidData. The state argument stays Exception in both cases.
                var notFoundApi = e.StatusCode == HttpStatusCode.NotFound;
                ProcessErrorAction(ErrorCode.Exception,
                    new HttpResponse<TResult>
                    {
                        ErrorCode = notFoundApi ? ErrorCode.NotFoundApi : ErrorCode.InvalidData,
                        Message = notFoundApi ? Strings.ApiNotFound : Strings.SNotServerInFor,
                    });
            }
            catch (Exception e)
            {
                if (_isWaiting)
                    await LfPopupPage.DismissAsync();

                ProcessErrorAction(ErrorCode.Exception,
                    new HttpResponse<TResult>
                        { ErrorCode = ErrorCode.Exception, Message = Strings.SNotServerInFor });
            }
        }

        /// <summary>
        /// Request a dynamic url instead of the action's url.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public async Task<TResult> Get(string url)
        {
            // Has no wait UI, no callbacks and no exception handling: errors propagate to the
            // caller, and the result is TResult itself, not an envelope.
            var services = new HttpService(HttpParams);
            return await services.GetAsync<TResult>(url);
        }

        /// <summary>
        /// Turns request failures into envelopes instead of throwing: a 404 becomes NotFoundApi,
        /// another status InvalidData, and any other exception NullableResult after a debug log.
        /// The IsError and IsNoResult predicates are not applied here.
        /// </summary>
        public async Task<HttpResponse<TResult>> Post(TRequest request)
        {
            HttpResponse<TResult> result;
            try
            {
                var services = new HttpService(HttpParams);
                result = await services.RequestByJson<HttpResponse<TResult>>(request);
            }
            catch (HttpStatusException e)
            {
                var notFoundApi = e.StatusCode == HttpStatusCode.NotFound;
                result = new HttpResponse<TResult>
                {
                    ErrorCode = notFoundApi ? ErrorCode.NotFoundApi : ErrorCode.InvalidData,
                    Message = notFoundApi ? Strings.ApiNotFound : Strings.SNotServerInFor,
                };
            }
            catch (Exception e)
            {
                Logger.Debug("API Error -" + HttpParams.RequestUri, e.Message);
                result = new HttpResponse<TResult>
                    { ErrorCode = ErrorCode.NullableResult, Message = Strings.SNotServerInFor };
            }

            return result;
        }

        /// <summary>
        /// Separator used by the default GetMethodName.
        /// </summary>
        protected static readonly string[] ControllerApi = { "Controller" };

        protected void Log(string tag, object log, Exception e = null)
        {
            // IsWriteLogApi is read on each call, so switching it takes effect at the next log
            // line.
            if (NetStore.Current.IsWriteLogApi)
                Logger.WriteFile(tag, log, e);
            else
                Logger.Debug(tag, log, e);
        }
    }

    /// <summary>
    /// Uses an empty method name and fetches a URL given by the caller through HttpService, using
    /// the HttpParams it inherits.
    /// </summary>
    public class HttpUrlAction<TRequest, TResult> : HttpAction<TRequest, TResult>
        where TRequest : class, new() where TResult : class, new()
    {
        public override string GetMethodName()
        {
            return string.Empty;
        }

        public async Task<TResult> Get(string url)
        {
            var services = new HttpService(HttpParams);
            return await services.GetAsync<TResult>(url);
        }
    }
}
