/*
 * Downloads a raw byte body with one GET and reports it through the same callback flow as the JSON
 * actions. HttpDownloadAction keeps its base's fluent setup, callbacks and HttpParams, but
 * overrides RequestObject so that Download supplies the response instead of the JSON service.
 * Download retries failed attempts against HttpParams.Retry and throws when the count runs out.
 * RequestObject catches those throws and turns them into error callbacks. The request type is
 * empty, and the response carries only the byte array.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using RestSharp;
using Shared.Connect.Model;
using Shared.Core.Dialog;
using Shared.Core.Resources;
using Shared.Core.Widget;
using Xamarin.Essentials;

namespace Shared.Connect.Http.Core
{
    public class HttpDownloadAction : HttpJsonAction<HttpDownloadRequest, HttpDownloadResponse>
    {
        /// <summary>
        /// The base constructor has already set RequestUri to "api/" from the empty method name.
        /// This body then turns IsCrypt off and clears RequestUri, which Download uses only in log
        /// lines. Passing null works: SetUrl stores null, and the HttpParams read on the next line
        /// refills Url from NetStore.Current.Http.
        /// </summary>
        public HttpDownloadAction(string url = null)
        {
            SetUrl(url);
            HttpParams.IsCrypt = false;
            HttpParams.RequestUri = string.Empty;
        }

        protected override string GetMethodName()
        {
            return string.Empty;
        }
        
        /// <summary>
        /// Keeps the base decision order: start hook, optional wait UI, then dismissal before any
        /// callback. When Download runs out of retries, its TimeoutException lands in the general
        /// catch below and is reported as ErrorCode.Exception.
        /// </summary>
        protected override async Task RequestObject(Action<HttpDownloadResponse, HttpJsonAction<HttpDownloadRequest, HttpDownloadResponse>> completedAction = null)
        {
            _startAction?.Invoke();
            if (_isWaiting)
            {
                // A message shows WaitDialog with it; without one, WaitCircle.
                if (!string.IsNullOrWhiteSpace(_waitingMessage))
                    await WaitDialog.Show(_waitingMessage);
                else
                    await WaitCircle.Show();
            }

            try
            {
                var response = await Download();

                if (_isWaiting)
                    await LfPopupPage.DismissAsync();

                if (response == null)
                {
                    if(_noResultAction != null)
                    {
                        ProcessNoResultAction(new HttpResponse<HttpDownloadResponse>
                            { ErrorCode = ErrorCode.NoResult, Message = Strings.NoResult });
                        return;
                    }
                    
                    ProcessErrorAction(ErrorCode.NullableResult,
                        new HttpResponse<HttpDownloadResponse>
                            { ErrorCode = ErrorCode.NullableResult, Message = Strings.SNotServerInFor });

                    return;
                }

                if (_isFail != null && _isFail(response))
                {
                    ProcessErrorAction(ErrorCode.InvalidData, response);
                    return;
                }

                if (_noResultAction != null && _isNoResult != null && _isNoResult(response))
                {
                    ProcessNoResultAction(response);
                    return;
                }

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

                // Status errors arrive here because Download rethrows them. A 404 is reported as
                // NotFoundApi; any other status is reported as InvalidData.
                var notFoundApi = e.StatusCode == HttpStatusCode.NotFound;
                ProcessErrorAction(ErrorCode.Exception,
                    new HttpResponse<HttpDownloadResponse>
                    {
                        ErrorCode = notFoundApi ? ErrorCode.NotFoundApi : ErrorCode.InvalidData,
                        Message = notFoundApi ? Strings.ApiNotFound : Strings.SNotServerInFor
                    });
            }
            catch (Exception e)
            {
                if (_isWaiting)
                    await LfPopupPage.DismissAsync();

                ProcessErrorAction(ErrorCode.Exception,
                    new HttpResponse<HttpDownloadResponse>
                        { ErrorCode = ErrorCode.Exception, Message = Strings.SNotServerInFor });
            }
        }

        /// <summary>
        /// Each pass of the loop is one attempt, and only exceptions that are not
        /// HttpStatusException use up a retry. Example: with Retry = 3 and three failing attempts,
        /// Retry goes 2, 1, 0, and the third failure throws TimeoutException carrying the last
        /// error message. The decrement writes back to HttpParams, so a later call on the same
        /// action starts with whatever count is left. A count of 0 or less skips the loop and
        /// throws at once.
        /// </summary>
        public async Task<HttpResponse<HttpDownloadResponse>> Download()
        {
            while (HttpParams.Retry > 0)
            {
                var apiLog = new ApiLogModel();
                // Unless IsMultiRequest is set, the attempt is added to NetStore's API log before
                // the request, so an entry exists even when the call throws.
                if (!HttpParams.IsMultiRequest)
                {
                    apiLog.Url = HttpParams.Url;
                    apiLog.Key = HttpParams.RequestUri;
                    NetStore.AddApiLog(apiLog);
                }

                try
                {
                    //Create RestClient
                    var client = new RestClient(HttpParams.Url) { Timeout = HttpParams.Timeout };

                    if (!HttpParams.IsMultiRequest)
                        Log("API-Request", $"{client.BaseUrl}");

                    // The GET goes to the base URL itself; RequestUri is not appended and only
                    // appears in logs.
                    var response = client.DownloadData(new RestRequest(Method.GET));

                    if (!HttpParams.IsMultiRequest)
                    {
                        // The log stores the byte count, not the body.
                        apiLog.ResponseJson = response.Length.ToString();
                        Log("TAG-API", HttpParams.RequestUri + " Response = " + apiLog.ResponseJson);
                    }

                    return new HttpResponse<HttpDownloadResponse>
                    {
                        ErrorCode = ErrorCode.NoError,
                        Data = new HttpDownloadResponse
                        {
                            Stream = response
                        }
                    };
                }
                catch (HttpStatusException ex)
                {
                    if (!HttpParams.IsMultiRequest)
                    {
                        apiLog.RequestJson = ex.Message;
                        Log("API-Response", "Exception: " + ex.Message);
                    }

                    // Rethrown at once without spending a retry; RequestObject then maps it by
                    // status code.
                    throw;
                }
                catch (Exception e)
                {
                    if (!HttpParams.IsMultiRequest)
                    {
                        apiLog.RequestJson = e.Message;
                        Log("API-Response", "RestSharp Exception: " + e.Message);
                    }

                    if (--HttpParams.Retry == 0)
                        throw new TimeoutException(e.Message);
                }
            }

            if (!HttpParams.IsMultiRequest)
                Log("API-Response RestSharp Exception",
                    "Request nhiều lần không có giá trị");
            throw new TimeoutException("Request nhiều lần không có giá trị");
        }
    }
    
    /// <summary>
    /// Has no fields; it only satisfies the class, new() constraint that HttpJsonAction places on
    /// TRequest.
    /// </summary>
    public class HttpDownloadRequest
    {
        
    }

    public class HttpDownloadResponse
    {
        /// <summary>
        /// Holds the whole downloaded body in memory as a byte array.
        /// </summary>
        public byte[] Stream { get; set; }
    }
}
