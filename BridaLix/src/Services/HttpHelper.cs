/*
 * Wraps the app's calls to its web service: most methods join RutaBase.rutaBase with a sub-path,
 * attach a bearer token from App.LoginUserStatus plus AppVersion and Language headers, send the
 * request through RestSharp or HttpClient, and parse the JSON reply with Newtonsoft.Json into T or
 * DataModel. Every method catches all exceptions and answers with default(T), null or false
 * instead of throwing. The outcome of the last request stays on the instance, in StatusServer for
 * RestSharp calls and ResponseMessage for HttpClient calls, so callers read it right after
 * awaiting, before another call on the same instance overwrites it.
 */
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using RestSharp;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using BridaLix.Models;

namespace BridaLix.Services
{
    /// <summary>
    /// T is both the type posted as a body and the type replies are parsed into, so one instance
    /// serves one model; the methods returning DataModel or string ignore T for their result.
    /// </summary>
    public class HttpHelper<T>
    {

        /// <summary>
        /// Holds the IRestResponse of the most recent RestSharp-based call on this instance; a
        /// failure before the request completes leaves the earlier value in place, except in
        /// GetRestServiceAsync.
        /// </summary>
        public IRestResponse StatusServer { get; set; }
        /// <summary>
        /// Set by the HttpClient-based methods, the multipart uploads and
        /// PostPhpServiceDataModelAsync, to the response they received.
        /// </summary>
        public HttpResponseMessage ResponseMessage { get; set; }

        public HttpHelper()
        {
            // A parameterless HttpResponseMessage has status 200 OK, so until an HttpClient-based
            // call runs, ResponseMessage reads as a success rather than as null.
            ResponseMessage = new HttpResponseMessage();
        }

        /// <summary>
        /// Obtiene la Data del WebService indicado por parametro
        /// Method:GET
        /// </summary>
        /// <param name="subRuta"></param>
        /// <returns></returns>
        public async Task<T> GetRestServiceDataAsync(string subRuta)
        {
            try
            {
                // The base and sub-path are joined by plain concatenation, so any separator
                // between them and any query string have to be part of one of the two strings.
                var client = new RestClient(RutaBase.rutaBase + subRuta);

                string token = "";
                // With no logged-in user the token is empty and the header sent is just "Bearer "
                // with nothing after it; the request is still sent.
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    // TokenString is read on every call, so a token replaced in
                    // App.LoginUserStatus is used by the next request without creating a new
                    // helper.
                    token = App.LoginUserStatus.TokenString;
                }

                var request = new RestRequest(Method.GET);
                request.AddHeader("cache-control", "no-cache");
                request.AddHeader("Connection", "keep-alive");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                // AppVersion and Language go out on most requests here; the multipart uploads send
                // AppVersion without Language, and PostPhpServiceDataModelAsync sends neither.
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Language", "es");
                request.AddHeader("Authorization", "Bearer " + token);
                // RestSharp timeouts are in milliseconds, so this is 15 seconds.
                request.Timeout = 15000;

                System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();

                // ExecuteTaskAsync completes with a response object for HTTP error statuses too;
                // the status is not checked before parsing, so an error reply goes through the
                // same deserialization as a success.
                IRestResponse response = await client.ExecuteTaskAsync(request, cts.Token);
            
                // Stored before parsing, so callers can still inspect the status code and raw
                // content when the body fails to parse and the method returns default(T).
                StatusServer = response;

                // A null response, an empty or missing body, or a body that is not valid JSON for
                // T all end as default(T), either from Newtonsoft directly or through the catch
                // below.
                if (response == null)
                {
                    return default(T);
                }

                //Adaptar la respuesta a la clase <Typo>
                return JsonConvert.DeserializeObject<T>(response.Content);
            }
            catch (Exception ex)
            {
                // Any exception ends here as default(T), the same value a successful call returns
                // for an empty body, so the result alone does not show which happened.
                return default(T);
            }
        }

        /// <summary>
        /// Same request as the overload above with a caller-chosen timeout in milliseconds. A call
        /// passing only the sub-path resolves to the overload above, because C# prefers the
        /// candidate that needs no default values; passing a timeout, e.g. 5000 for five seconds,
        /// selects this one.
        /// </summary>
        public async Task<T> GetRestServiceDataAsync(string subRuta, int timeout = 1500 )
        {
            try
            {

              
                var client = new RestClient( RutaBase.rutaBase + subRuta );

                string token = "";
                if( App.LoginUserStatus == null )
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }

                var request = new RestRequest( Method.GET );
                request.AddHeader( "cache-control", "no-cache" );
                request.AddHeader("Connection", "keep-alive");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Language", "es");
                request.AddHeader( "Authorization", "Bearer " + token );
                // Milliseconds, so the default of 1500 allows 1.5 seconds.
                request.Timeout = timeout;

                System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();

                IRestResponse response = await client.ExecuteTaskAsync(request, cts.Token);


                StatusServer = response;

                if (response == null)
                {
                    return default(T);
                }

                //Adaptar la respuesta a la clase <Typo>
                return JsonConvert.DeserializeObject<T>(response.Content);
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Obtiene la 
        /// Method:GET
        /// </summary>
        /// <param name="subRuta"></param>
        /// <returns></returns>
        public async Task<DataModel> GetRestServiceDataModelAsync(string subRuta)
        {
            // Same GET and 15-second limit as GetRestServiceDataAsync, but the body is always read
            // as DataModel whatever T is, and every failure returns null.
            try
            {
                
                string url = RutaBase.rutaBase + subRuta;

                string token = "";
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }

                var client = new RestClient(url);

                var request = new RestRequest(Method.GET);
                request.AddHeader("cache-control", "no-cache");
                request.AddHeader("Connection", "keep-alive");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Language", "es");
                request.AddHeader("Authorization", "Bearer " + token);
                request.Timeout = 15000;

                System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();

                IRestResponse response = await client.ExecuteTaskAsync(request, cts.Token);

                StatusServer = response;

                if (response == null)
                {
                    return null;
                }

                //Adaptar la respuesta a la clase DataModel
                return JsonConvert.DeserializeObject<DataModel>(response.Content);
            }
            catch(Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Invoca a un WebService y obtiene su Status
        /// Method:GET
        /// </summary>
        /// <param name="subRuta"></param>
        public async Task GetRestServiceAsync(string subRuta)
        {
            // Sent only for its side effect and status: nothing is returned, so the caller reads
            // StatusServer afterwards.
            try
            {

             
                string url = RutaBase.rutaBase + subRuta;
                
                string token = "";
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }

                var client = new RestClient(url);

                var request = new RestRequest(Method.GET);
                request.AddHeader("cache-control", "no-cache");
                request.AddHeader("Connection", "keep-alive");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Language", "es");
                request.AddHeader("Authorization", "Bearer " + token);
                request.Timeout = 15000;

                 System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();

                IRestResponse response = await client.ExecuteTaskAsync(request, cts.Token);

                StatusServer = response;
            }
            catch
            {
                // Clearing it lets callers of this result-less method tell a thrown exception
                // (null) from a completed request.
                StatusServer = null;
            }
        }

        /// <summary>
        /// Obtiene el texto de un WebService por Ruta completa
        /// Method:GET
        /// </summary>
        /// <param name="FullUrl"></param>
        /// <returns></returns>
        public string GetRestServiceUrl(string FullUrl)
        {
            
            // Blocks the calling thread; it takes a complete URL instead of a sub-path, sends no
            // Authorization header and sets no timeout of its own, and returns the raw body text
            // without parsing it.
            try
            {
                var client = new RestClient(FullUrl);

            
                var request = new RestRequest(Method.GET);
                
                request.AddHeader("cache-control", "no-cache");
                
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
             
                request.AddHeader("Language", "es");
                
                IRestResponse response = client.Execute(request);

                StatusServer = response;

               

                //Adaptar la respuesta a la clase <Typo>
                return StatusServer.Content;
            }
            catch (Exception ex)
            {
                // Null only when an exception is thrown; a completed request with an empty body
                // returns its Content as it is.
                return null;
            }
        }

        /// <summary>
        /// Obtiene la Data del WebService indicado por parametro
        /// Method:GET
        /// </summary>
        /// <param name="subRuta"></param>
        /// <returns></returns>
        public T GetRestServiceData(string subRuta )
        {
            // Synchronous form: client.Execute blocks the calling thread until the reply arrives
            // or the 4-second limit passes. There is no null check on the response here; a null
            // would throw on Content and still end as default(T) through the catch.
            try
            {

                string url = RutaBase.rutaBase + subRuta;

                var client = new RestClient(url);

                string token = "";
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }

                var request = new RestRequest(Method.GET);
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
                request.AddHeader("Language", "es");
                request.Timeout = 4000;

                IRestResponse response = client.Execute(request);

                StatusServer = response;

                //Adaptar la respuesta a la clase <Typo>
                return JsonConvert.DeserializeObject<T>(response.Content);
            }
            catch (Exception ex)
            {
                return default(T);
            }
        }


        /// <summary>
        /// Same as the overload above, but the caller supplies the token, so App.LoginUserStatus is
        /// not consulted; a null token sends "Bearer " with nothing after it.
        /// </summary>
        public T GetRestServiceData(string subRuta ,  string token )
        {
            try
            {

                string url = RutaBase.rutaBase + subRuta;

                var client = new RestClient(url);

                var request = new RestRequest(Method.GET);
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
                request.AddHeader("Language", "es");
                request.Timeout = 4000;

                IRestResponse response = client.Execute(request);

                StatusServer = response;

                //Adaptar la respuesta a la clase <Typo>
                return JsonConvert.DeserializeObject<T>(response.Content);
            }
            catch (Exception ex)
            {
                return default(T);
            }
        }


        /// <summary>
        /// Consume el WebService indicado.
        /// Method:POST
        /// </summary>
        /// <param name="datos"></param>
        /// <returns></returns>
        public T PostServiceData(string subRuta, T datos)
        {
            // Synchronous POST with a 4-second limit: datos is serialized to JSON and sent as the
            // body, and the reply is parsed back into the same type T.
            try
            {
                string url = RutaBase.rutaBase + subRuta;

                string token = "";
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }

                // Serializing a null datos gives the JSON text null, which is what gets posted.
                string json = JsonConvert.SerializeObject(datos);

                var client = new RestClient(url);

                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Authorization", "Bearer "+token);
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
                request.AddHeader("Language", "es");
                request.AddParameter("undefined", json, ParameterType.RequestBody);
                request.Timeout = 4000;

                IRestResponse response = client.Execute(request);

                StatusServer = response;

                //Adaptar la respuesta a la clase <Typo>
                return JsonConvert.DeserializeObject<T>(response.Content);
            }
            catch (Exception ex)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Consume el Webservice indicado
        /// Method:POST
        /// </summary>
        /// <param name="ruta"></param>
        /// <param name="parametros"></param>
        /// <returns></returns>
        public async Task<DataModel> PostPhpServiceDataModelAsync(string ruta , string parametros  )
        {
            // Unlike the other POSTs, ruta is a complete URL not joined to RutaBase.rutaBase, and
            // no token, AppVersion or Language header is sent. parametros has to be form-encoded
            // text already, e.g. "id=5&name=a", because it is sent unchanged under a
            // form-urlencoded content type.
            try
            {

                DataModel data = new DataModel();

                // The client and the request are disposed when these using blocks end, which is
                // why the body is read inside them.
                using (var httpClient = new HttpClient())
                {
                    using (var request = new HttpRequestMessage(new HttpMethod("POST"), ruta))
                    {
                        request.Content = new StringContent( parametros );
                         request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/x-www-form-urlencoded");

                        var response = await httpClient.SendAsync(request);

                        // Only ResponseMessage is updated on this path; StatusServer keeps
                        // whatever an earlier call stored.
                        ResponseMessage = response;
                        
                         data = JsonConvert.DeserializeObject<DataModel>(await response.Content.ReadAsStringAsync());
                    }
                }

                return data;
            }
            catch( Exception ex )
            {
                // Null for any exception, including a body that is not valid JSON; a body that is
                // the JSON literal null also ends as null through the return above.
                return null;
            }
        }

        /// <summary>
        /// Consume el WebService indicado.
        /// Method:POST
        /// </summary>
        /// <param name="datos"></param>
        /// <returns></returns>
        public async Task<T> PostServiceDataAsync(string subRuta, T datos)
        {
            // Async form of PostServiceData with a 25-second limit, the longest of the RestSharp
            // calls here; a null response throws on Content and ends as default(T) in the catch.
            try
            {
              
                string url = RutaBase.rutaBase + subRuta;

            
                string token = "";
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }

                string json = JsonConvert.SerializeObject(datos);

                var client = new RestClient(url);

                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
                request.AddHeader("Language", "es");
                request.AddParameter("undefined", json, ParameterType.RequestBody);
                request.Timeout = 25000;

                 System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();

                IRestResponse response = await client.ExecuteTaskAsync(request, cts.Token);

                StatusServer = response;

                //Adaptar la respuesta a la clase <Typo>
                return JsonConvert.DeserializeObject<T>(response.Content);
            }
            catch (Exception ex)
            {
                return default(T);
            }
        }


        /// <summary>
        /// Consume el WebService indicado.
        /// Method:POST
        /// </summary>
        /// <param name="datos"></param>
        /// <returns></returns>
        public async Task<DataModel> PostServiceDataModelAsync(string subRuta, T datos)
        {
            // Posts a T body but parses the reply as DataModel, with the same 25-second limit;
            // null on any exception.
            try
            {
              
                string url = RutaBase.rutaBase + subRuta;

                string token = "";
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }

                string json = JsonConvert.SerializeObject(datos);

                var client = new RestClient(url);

                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
                request.AddHeader("Language", "es");
                request.AddParameter("undefined", json, ParameterType.RequestBody);
                request.Timeout = 25000;

                 System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();

                IRestResponse response = await client.ExecuteTaskAsync(request, cts.Token);

                StatusServer = response;

                //Adaptar la respuesta a la clase <Typo>
                return JsonConvert.DeserializeObject<DataModel>(response.Content);
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        /// <summary>
        /// Consume el WebService indicado.
        /// Method:POST
        /// </summary>
        /// <param name="datos"></param>
        /// <returns></returns>
        public async Task<bool> PostServiceDataNoReturnAsync(string subRuta, T datos)
        {
            // True means only that no exception was thrown; RestSharp reports HTTP error codes in
            // the response instead of throwing, so a 400 or 500 reply still returns true and the
            // caller has to check StatusServer.StatusCode.
            try
            {
              
                string url = RutaBase.rutaBase + subRuta;

              
                string token = "";
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }

                string json = JsonConvert.SerializeObject(datos);

                var client = new RestClient(url);

                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
                request.AddHeader("Language", "es");
                request.AddParameter("undefined", json, ParameterType.RequestBody);
                request.Timeout = 15000;

                System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();

                IRestResponse response = await client.ExecuteTaskAsync(request, cts.Token);

                StatusServer = response;

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }


        /// <summary>
        /// Consume el WebService indicado.
        /// Method:POST
        /// </summary>
        /// <param name="subRuta"></param>
        /// <returns></returns>
        public async Task<bool> PostServiceAsync(string subRuta)
        {
            // Posts with no body and no Content-Type, and its true or false means the same as in
            // PostServiceDataNoReturnAsync.
            try
            {
                
                string url = RutaBase.rutaBase + subRuta;

                
                string token = "";
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }

                var client = new RestClient(url);

                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
                request.AddHeader("Language", "es");
                request.Timeout = 15000;

                System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();

                IRestResponse response = await client.ExecuteTaskAsync(request, cts.Token);

                StatusServer = response;

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

	    /// <summary>
        /// Consume el WebService indicado con un objeto archivo.
        /// Method:POST
        /// </summary>
        /// <param name="mediafile"></param>
        /// <returns></returns>
        public async Task PostServiceFileAsync(string subRuta, MediaFile mediafile)
        {
            // Uploads the media file as multipart form data under the field name file, with its
            // Path as the file name, and leaves the outcome only in ResponseMessage. No timeout is
            // set, so HttpClient's default of 100 seconds applies.
            try
            {
                System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient();

                string url = RutaBase.rutaBase + subRuta;

                string token = "";
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }

                
                System.Net.Http.MultipartFormDataContent dataContent = new System.Net.Http.MultipartFormDataContent();

                // The quotes are part of the strings, so the Content-Disposition header carries
                // the field name and the file name quoted.
                dataContent.Add(new System.Net.Http.StreamContent(mediafile.GetStream()), "\"file\"", "\"" + mediafile.Path + "\"");

                // HttpRequestHeader.Authorization.ToString() yields the header name Authorization,
                // so this is the usual bearer header.
                System.Net.Http.HttpRequestMessage Request = new HttpRequestMessage
                {
                    Method = System.Net.Http.HttpMethod.Post,
                    RequestUri = new System.Uri(url),
                    Headers =
                    {
                        { System.Net.HttpRequestHeader.Authorization.ToString(), "Bearer " + token },
                        {"AppVersion" , RutaBase.AppResidentVersion },
                    },
                    Content = dataContent

                };

                // An HTTP error status does not throw from SendAsync; only transport failures,
                // timeouts and setup errors reach the catch.
                System.Net.Http.HttpResponseMessage task = await httpClient.SendAsync(Request);

                ResponseMessage = task;
               
            }
            catch (Exception ex)
            {
                // Status 0 is what callers read as no connection.
                ResponseMessage = new HttpResponseMessage(0);
            }
        }

        /// <summary>
        /// Consume el WebService indicado con un archivo.
        /// Method:POST
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public async Task<string> PostServiceStreamFileAsync(string subRuta, System.IO.Stream file, string nombre , int timeOUUT = 0 )
        {
            // Same multipart upload as PostServiceFileAsync, but from a caller-supplied stream and
            // file name, and it returns the reply body as text.
            try
            {
                System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient();

                string url = RutaBase.rutaBase + subRuta;

                string token = "";
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }

                
                System.Net.Http.MultipartFormDataContent dataContent = new System.Net.Http.MultipartFormDataContent();

                // nombre is quoted the same way, so photo.jpg is sent as the quoted file name
                // "photo.jpg".
                dataContent.Add(new System.Net.Http.StreamContent(file), "\"file\"", "\"" + nombre + "\"");

                System.Net.Http.HttpRequestMessage Request = new HttpRequestMessage
                {
                    Method = System.Net.Http.HttpMethod.Post,
                    RequestUri = new System.Uri(url),
                    Headers =
                    {
                        { System.Net.HttpRequestHeader.Authorization.ToString(), "Bearer " + token },
                        {"AppVersion" , RutaBase.AppResidentVersion },
                    },
                    Content = dataContent

                };

                //Establecer timeout
                if (timeOUUT == 0)
                {
                    // timeOUUT is in seconds, unlike the RestSharp timeouts in milliseconds: 0
                    // selects 15 seconds and, for example, 60 allows a full minute.
                    httpClient.Timeout = TimeSpan.FromSeconds(15);
                }
                else
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(timeOUUT);
                }

                // The body is read whatever the status, so on an error reply the caller gets the
                // server's error text and has to check ResponseMessage.StatusCode.
                System.Net.Http.HttpResponseMessage task = await httpClient.SendAsync(Request);

                //guardar ResponseMessage
                ResponseMessage = task;

                //Return Json
                return await ResponseMessage.Content.ReadAsStringAsync();
            }
            catch ( Exception ex )
            {
                // A failure returns null here, and ResponseMessage is reset to status 0 in the
                // same way as in PostServiceFileAsync.
                ResponseMessage = new HttpResponseMessage(0);
                return null;
            }
        }



        /// <summary>
        /// MediaFile form of PostServiceStreamFileAsync, with the same seconds-based timeout rule
        /// and the same body-text result.
        /// </summary>
        public async Task<string> PostServiceFileAsyncReturnContent(string subRuta, MediaFile mediafile, int timeOUUT = 0)
        {
            try
            {
                System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient();

                string url = RutaBase.rutaBase + subRuta;

                string token = "";
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }


                System.Net.Http.MultipartFormDataContent dataContent = new System.Net.Http.MultipartFormDataContent();

                dataContent.Add(new System.Net.Http.StreamContent(mediafile.GetStream()), "\"file\"", "\"" + mediafile.Path + "\"");

                System.Net.Http.HttpRequestMessage Request = new HttpRequestMessage
                {
                    Method = System.Net.Http.HttpMethod.Post,
                    RequestUri = new System.Uri(url),
                    Headers =
                    {
                        { System.Net.HttpRequestHeader.Authorization.ToString(), "Bearer " + token },
                        {"AppVersion" , RutaBase.AppResidentVersion },
                    },
                    Content = dataContent

                };

                //Establecer timeout
                if( timeOUUT == 0 )
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(15);
                }
                else
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(timeOUUT);
                }

                System.Net.Http.HttpResponseMessage task = await httpClient.SendAsync(Request);

                //guardar ResponseMessage
                ResponseMessage = task;

                //Return ResponseMessage
                return await task.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                // This catch returns null without touching ResponseMessage, so after a failure it
                // still holds an earlier call's response or the initial 200 OK from the
                // constructor.
                return null;
            }
        }

      
        /// <summary>
        /// Consume el WebService indicado and returns a string json.
        /// Method:POST
        /// </summary>
        /// <param name="datos"></param>
        /// <returns></returns>
        public async Task<string> PostServiceReturnJsonAsync(string subRuta, T datos)
        {
            // Posts T as JSON like PostServiceDataAsync but with a 15-second limit, and hands back
            // the raw reply text without parsing it.
            try
            {
                string url = RutaBase.rutaBase + subRuta;

                string token = "";
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }

                string json = JsonConvert.SerializeObject(datos);

                var client = new RestClient(url);

                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
                request.AddHeader("Language", "es");
                request.AddParameter("undefined", json, ParameterType.RequestBody);
                request.Timeout = 15000;

                System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();

                IRestResponse response = await client.ExecuteTaskAsync(request, cts.Token);

                StatusServer = response;

                return response.Content;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Consume el WebService indicado.
        /// Method:DELETE
        /// </summary>
        /// <param name="subRuta"></param>
        /// <returns></returns>
        public async Task<T> DeleteRestServiceDataAsync(string subRuta)
        {
            // Sends a DELETE with the same headers and 15-second limit as the async GETs and
            // parses the reply into T the same way; a null response or any exception gives
            // default(T).
            try
            {
               
                string url = RutaBase.rutaBase + subRuta;

                string token = "";
                if (App.LoginUserStatus == null)
                {
                    token = "";
                }
                else
                {
                    token = App.LoginUserStatus.TokenString;
                }

                var client = new RestClient(url);

                var request = new RestRequest(Method.DELETE);
                request.AddHeader("cache-control", "no-cache");
                request.AddHeader("Connection", "keep-alive");
                request.AddHeader("Accept-Encoding", "gzip, deflate");
                request.AddHeader("AppVersion", RutaBase.AppResidentVersion);
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Language", "es");
                request.AddHeader("Authorization", "Bearer " + token);
                request.Timeout = 15000;

                System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();

                IRestResponse response = await client.ExecuteTaskAsync(request, cts.Token);

                StatusServer = response;

                if (response == null)
                {
                    return default(T);
                }

                //Adaptar la respuesta a la clase <Typo>
                return JsonConvert.DeserializeObject<T>(response.Content);
            }
            catch (Exception ex)
            {
                return default(T);
            }
        }


    }
}
