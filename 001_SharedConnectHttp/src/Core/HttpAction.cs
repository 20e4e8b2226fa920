using System;
using System.Net;
using System.Threading.Tasks;
using Shared.Core.Log;
using Xamarin.Essentials;

namespace Shared.Connect.Http.Core
{
    /// <summary>
    /// Fluent base for one binary API call: the request's [PropertyIndex] fields are posted to
    /// Url + "api/" + the method name and the reply is read into TResult. Configure with the
    /// chained setters, then call OnComplete to send; callbacks run on the main thread.
    /// </summary>
    public abstract class HttpAction<TRequest, TResult> where TRequest : class, new() where TResult : class, new()
    {
        private HttpParams _httpParams;
        private TRequest _request;
        private Action<TResult> _noResultAction;
        private Predicate<TResult> _isFail;
        private Action<ErrorCode, TResult> _errorAction;
        private Action _finishAction;

        protected HttpAction()
        {
            SetMethodName(GetMethodName());
        }

        /// <summary>The class name up to "Controller", unless a controller names its method.</summary>
        public virtual string GetMethodName()
        {
            return GetType().Name.Split(new[] { "Controller" }, StringSplitOptions.None)[0];
        }

        protected HttpParams HttpParams
        {
            get
            {
                if (_httpParams == null) _httpParams = new HttpParams();
                if (string.IsNullOrWhiteSpace(_httpParams.Url)) _httpParams.Url = NetStore.Current.Http;
                return _httpParams;
            }
            set => _httpParams = value;
        }

        public HttpAction<TRequest, TResult> SetMethodName(string methodName)
        {
            HttpParams.MethodName = methodName;
            HttpParams.RequestUri = "api/" + methodName;
            return this;
        }

        public HttpAction<TRequest, TResult> SetUrl(string url)
        {
            HttpParams.Url = url;
            return this;
        }

        /// <summary>Whether the call gives up after HttpParams.Timeout.</summary>
        public HttpAction<TRequest, TResult> IsTimeOut(bool isTimeOut)
        {
            HttpParams.IsTimeOut = isTimeOut;
            return this;
        }

        public HttpAction<TRequest, TResult> SetRetry(int count)
        {
            HttpParams.Retry = count;
            return this;
        }

        public HttpAction<TRequest, TResult> OnSubscribe(TRequest data)
        {
            _request = data;
            return this;
        }

        public HttpAction<TRequest, TResult> OnFinish(Action action)
        {
            _finishAction = action;
            return this;
        }

        public HttpAction<TRequest, TResult> OnNoResult(Action<TResult> action)
        {
            _noResultAction = action;
            return this;
        }

        public HttpAction<TRequest, TResult> IsError(Predicate<TResult> predicate)
        {
            _isFail = predicate;
            return this;
        }

        public HttpAction<TRequest, TResult> OnError(Action<ErrorCode, TResult> action)
        {
            _errorAction = action;
            return this;
        }

        public Task OnComplete() => OnComplete(null);

        /// <summary>
        /// Sends the request. A missing reply goes to OnNoResult when set, else to OnError with
        /// NullableResult; an IsError match gives InvalidData, a missing API NotFoundApi, any other
        /// failure Exception.
        /// </summary>
        public async Task OnComplete(Action<TResult> action)
        {
            ErrorCode? error = null;
            TResult response = null;
            try
            {
                response = await new HttpService(HttpParams).RequestByByte<TResult>(_request);
                if (response == null)
                {
                    if (_noResultAction != null)
                    {
                        OnMainThread(() => _noResultAction(null));
                        return;
                    }
                    error = ErrorCode.NullableResult;
                }
                else if (_isFail != null && _isFail(response))
                    error = ErrorCode.InvalidData;
            }
            catch (HttpStatusException e)
            {
                error = e.StatusCode == HttpStatusCode.NotFound ? ErrorCode.NotFoundApi : ErrorCode.InvalidData;
            }
            catch (Exception e)
            {
                Logger.Debug("API Error -" + HttpParams.RequestUri, e.Message);
                error = ErrorCode.Exception;
            }

            if (error.HasValue)
                OnMainThread(() => _errorAction?.Invoke(error.Value, response));
            else
                OnMainThread(() => action?.Invoke(response));
        }

        /// <summary>
        /// Sends the request without UI or callbacks; any failure gives null.
        /// </summary>
        public async Task<TResult> Post(TRequest request)
        {
            try
            {
                return await new HttpService(HttpParams).RequestByByte<TResult>(request);
            }
            catch (Exception e)
            {
                Logger.Debug("API Error -" + HttpParams.RequestUri, e.Message);
                return null;
            }
        }

        private void OnMainThread(Action action)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                action();
                _finishAction?.Invoke();
            });
        }
    }
}
