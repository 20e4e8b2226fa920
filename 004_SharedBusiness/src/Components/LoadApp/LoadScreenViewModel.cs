/*
 * Runs the app's launch screen, from the first permission check to the first real page. A
 * storage-permission step leads to HandlePermissionsStateSuccess, which starts logging, asks for
 * notification permission and calls SyncDataWithNet. That method migrates the local SQLite
 * database, checks the network and the gateway, then asks the server for reference data newer than
 * the locally saved version numbers, trying the V6 request first and falling back to V5. The
 * response is written through the DAOs and the versions are saved. LoadSyncData then builds
 * in-memory regions on SessionStore, restores an unfinished booking and resolves the pickup
 * address before navigation is handed to a partner-specific handler. Most steps are async void
 * handlers or callbacks, so each step runs on after its caller has already returned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Shared.Business.Base;
using Shared.Business.Components.Branch.Delivery;
using Shared.Business.Components.Home.Main;
using Shared.Business.Components.Home.Main.Maps;
using Shared.Business.Components.Permissions;
using Shared.Business.Components.Register;
using Shared.Business.Config;
using Shared.Business.GetWay;
using Shared.Business.Models;
using Shared.Business.Models.Extender;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Constant;
using Shared.Business.Storage.Dao;
using Shared.Business.Storage.Preference;
using Shared.Business.Storage.SQLiteMigrate;
using Shared.Business.Utilities;
using Shared.Core;
using Shared.Core.Dependency;
using Shared.Core.Dialog;
using Shared.Core.Extender;
using Shared.Core.FcmApns;
using Shared.Core.JLocation;
using Shared.Core.Log;
using Shared.Core.MVVM;
using Shared.Core.Resources;
using Shared.Core.Utilities;
using Shared.Core.Widget;
using Shared.Connect.Constant;
using Shared.Connect.Http;
using Shared.Connect.Http.BaWay;
using Shared.Connect.Http.Core;
using Shared.Connect.Http.Sync;
using Shared.Connect.Http.Sync.Model;
using Shared.Business.PartnerComponents.CalviRio;
using Shared.Business.PartnerComponents.JalbeTor;
using Shared.Business.PartnerComponents.JalbeTor2023;
using Shared.Business.PartnerComponents.GalteTix;
using Shared.Business.PartnerComponents.CynoVan;
using Xamarin.Forms.GoogleMaps;
using Colors = Shared.Business.Resources.Colors;
using BaseViewModel = Shared.Business.Base.BaseViewModel;
using Company = Shared.Business.Storage.Bo.Company;
using Route = Shared.Business.Storage.Bo.Route;
using Strings = Shared.Business.Resources.Strings;
using Thread = System.Threading.Thread;

namespace Shared.Business.Components.LoadApp
{
    /// <summary>
    /// View model for the launch screen. Its state is mostly global (SessionStore, SharedCache,
    /// CoreStore, PageMap), and this class fills that state in before any other page reads it.
    /// </summary>
    public class LoadScreenViewModel : BaseViewModel
    {
        /// <summary>
        /// Runs the storage-permission step and calls back into HandlePermissionsStateSuccess once
        /// it passes or is not needed.
        /// </summary>
        private readonly LoadScreenStoragePermission _permission;
        /// <summary>
        /// Built on the first sync error and reused afterwards, so a second error while the dialog
        /// is open returns early instead of stacking another dialog.
        /// </summary>
        private AbstractPopup _popupPageError;
        /// <summary>
        /// Cached like _popupPageError: built once, and not shown again while it is already on
        /// screen.
        /// </summary>
        private AbstractPopup _popupEnableGps;
        
        public ImageViewModel LogoViewModel { get; set; }
        /// <summary>
        /// Overlay shown from the start of the network sync until a dialog or the next page
        /// replaces it; each such path sets IsVisible back to false.
        /// </summary>
        public ViewViewModel Waiting { get; set; }

        public LoadScreenViewModel()
        {
            // SessionStore is initialised before anything else in this class reads from it.
            SessionStore.Init();
            LogoViewModel = Constants.LoadScreenImage;
            _permission = new LoadScreenStoragePermission(this);
            // Starts hidden. SetMinorHost sets BgColor again after any host-specific colours have
            // been applied.
            Waiting = new ViewViewModel(null, 500) {IsVisible = false, BgColor = Colors.Primary};
        }

        public override void OnCreateView()
        {
            base.OnCreateView();
            // Clears the order store each time the view is created, before config loading and the
            // sync start.
            OrderStore.Clear();
            // Only the very first launch of the app loads the resource config. Every later launch
            // loads the default config, and LoadSyncData loads the default config again after the
            // sync.
            if (Xamarin.Essentials.VersionTracking.IsFirstLaunchEver)
            {
                ConfigParam.LoadResourceConfig();
            }
            else
            {
                ConfigParam.LoadDefaultConfig();
            }
            Logger.Debug("Performance test LoadScreenView OnCreateView");
            // Starts the permission flow right at creation. Because OnAppearView is an override,
            // the framework may call it again later, and each call runs the permission step again.
            OnAppearView();
        }

        public override void OnAppearView()
        {
            _permission.OnAppearView();
        }
        
        /// <summary>
        /// Ignores every result except request code 7. For that code it restarts location updates
        /// and then continues with ShowNextPage.
        /// </summary>
        public override async void OnActivityResult(int requestCode, int resultCode, Dictionary<string, object> data = null)
        {
            if (requestCode != 7) return;
            await LocationUpdateChanged.StartLocationUpdateWhenEnableGps();
            ShowNextPage();
        }

        private async void HandlePermissionsStateSuccess()
        {
            // The previous log file name is passed in, and the resolved path is stored back in the
            // cache so later launches use the same file.
            Logger.Initialize(Core.Resources.Strings.LogFolder, SharedCache.LogFileName, true);
            SharedCache.LogFileName = Logger.GetFilePath();
            // The sync only starts after the notification permission request has completed.
            await NotificationDependencyService.Current.RequestUserNotificationPermissionAsync();
            SyncDataWithNet();
        }

        /// <summary>
        /// Can run more than once: the no-network dialog calls it again on retry, and the call
        /// popup gets it as a callback.
        /// </summary>
        private async void SyncDataWithNet()
        {
            // The migration runs before any DAO is used in this pass, and again on every retry.
            SqLiteHelper.Migrate();
            // With no network, open popups are dismissed and a retry dialog is shown. Its accept
            // button retries if the network is back and otherwise opens Wi-Fi settings. Its cancel
            // button opens the call popup. The early return leaves Waiting hidden.
            if (!Utils.IsNetConnected())
            {
                await LfPopupPage.DismissAll();
                await PairDialog.Get()
                    .SetMessage(Strings.NotNetwork)
                    .SetAcceptLabel(Core.Resources.Strings.BtnSetting)
                    .SetAcceptAction(async a =>
                    {
                        if (Utils.IsNetConnected())
                        {
                            SyncDataWithNet();
                        }
                        else
                        {
                            NativeHelperService.Current.OpenWifiSettings(3);
                        }
                    })
                    .SetCancelLabel(Strings.BtnCall)
                    .SetCancelAction(a => { PageMap.ShowCallPopup(SyncDataWithNet); })
                    .Show();
                return;
            }

            Waiting.IsVisible = true;
            // In gateway mode the gateway is checked first. A true result deletes the saved
            // version data, so GetVersionData falls back to a new VersionData and every category
            // is asked for again.
            if (SessionStore.Option.IsBaGateWay)
            {
                GateWayProcess.CheckGateWay(async b =>
                {
                    if (b)
                    {
                        VersionDataDao.DeleteAll();
                        Logger.Debug("Đã xóa version đồng bộ khi chuyển domain");
                    }
                    
                    await SyncData();
                });
            }
            else
            {
                // Without a gateway, stored host entries are removed, so SetMinorHost finds no
                // minor host and keeps the default domain and colours.
                HostRealmDao.RemoveAll();
                await SyncData();
            }
        }

        /// <summary>
        /// Applies the stored minor-host entry, if one exists. It registers its TCP, HTTP and web
        /// domains, then replaces the "Primary" and "Second" colour resources and the app name, but
        /// only for the fields that are not blank. After that it logs the package and domain.
        /// </summary>
        private void SetMinorHost()
        {
            var map = HostRealmDao.GetDictionary();
            var entity = map.TryGet(HostRealmKey.CompanyMinor);
            if (entity != null)
            {
                SessionStore.RegistryMinorDomain(entity.TcpDomain, entity.TcpPort, entity.HttpDomain,
                    entity.WebDomain);
                if (!string.IsNullOrWhiteSpace(entity.PrimaryColor))
                {
                    // Xamarin.Forms Color.FromHex parses the stored hex string. The status bar and
                    // the "Primary" resource both get the same colour.
                    var color = Xamarin.Forms.Color.FromHex(entity.PrimaryColor);
                    NativeHelperService.Current.SetStatusBarColor(color);
                    ResValue.Add("Primary", color);
                }

                if (!string.IsNullOrWhiteSpace(entity.SecondColor))
                {
                    var color = Xamarin.Forms.Color.FromHex(entity.SecondColor);
                    ResValue.Add("Second", color);
                }

                if (!string.IsNullOrWhiteSpace(entity.AppName))
                {
                    CoreStore.Current.AppName = entity.AppName;
                    ResValue.Add("AboutCopyright", $"©2021 {entity.AppName}");
                }
            }

            // Set after the colour updates above. It runs even when no minor-host entry exists.
            Waiting.BgColor = Colors.Primary;
            Logger.WriteFile(
                $"Package: {Xamarin.Essentials.AppInfo.PackageName} : {Xamarin.Essentials.AppInfo.VersionString}({Xamarin.Essentials.AppInfo.BuildString})");
            Logger.WriteFile($"Domain = {SessionStore.Net.IpAddress} : {SessionStore.Net.Port}");
        }

        private async Task SyncData()
        {
            // Location updates start here only if permission is already granted. No permission is
            // requested at this point.
            if (await PermissionUtils.IsLocationPermission()) await LocationUpdateChanged.StartLocationUpdateWhenEnableGps();
            // Runs before the sync request, so the domain registered from the stored host entry is
            // in place when the request is sent.
            SetMinorHost();
            UiUtils.SendVersionApp();
            await SyncV6Data();
        }

        /// <summary>
        /// On the first launch of a new build, the saved versions are deleted and a new VersionData
        /// is returned. The new build then asks with default versions instead of the ones saved by
        /// the previous build. Otherwise the last saved row is used, or a new one if none exists.
        /// </summary>
        private VersionData GetVersionData()
        {
            if (Xamarin.Essentials.VersionTracking.IsFirstLaunchForCurrentBuild)
            {
                Logger.Debug("IsFirstLaunchForCurrentBuild=true");
                VersionDataDao.DeleteAll();
                return new VersionData();
            }

            Logger.Debug("IsFirstLaunchForCurrentBuild=false");
            return VersionDataDao.GetLastOrDefault() ?? new VersionData();
        }

        private async Task SyncV6Data()
        {
            var versionData = GetVersionData();
            // AppVersion comes from int.Parse of the platform build string, so the build string
            // must be a plain integer. Each category version tells the server what the device
            // already holds.
            var request = new SyncDataV6Request
            {
                AppVersion = int.Parse(Xamarin.Essentials.AppInfo.BuildString),
                CompanyVersion = versionData.Company,
                ConfigVersion = versionData.Setting,
                LandmarkVersion = versionData.Landmark,
                OsType = (int) ModelUtils.OsType,
                PriceVersion = versionData.Price,
                RouteVersion = versionData.Route,
                FeedbackTypeVersion = versionData.FeedbackType,
                RouteVehicleVersion = versionData.RouteVehicle,
                VehicleTypeVersion = versionData.VehicleType,
                HighLightVersion = versionData.HighLight
            };

            // In debug builds the highlight version is sent as 0, so the server compares
            // highlights against 0 instead of the saved version.
            if (Utils.IsDebug())
            {
                request.HighLightVersion = 0;
            }
            
            // Uses a timeout and up to three retries. On error it falls back to SyncV5Data, which
            // reads the version data again. On success the same versionData instance goes to
            // SyncDataV6Complete, which updates it in place before saving it.
            await new SyncDataV6Controller()
                .IsTimeOut(true)
                .SetRetry(3)
                .OnSubscribe(request)
                .OnError(async (code, response) =>
                {
                    await SyncV5Data();
                })
                .OnComplete(response =>
                {
                    SyncDataV6Complete(versionData, response);
                });
        }

        /// <summary>
        /// The fallback request carries the same fields as V6. If this one fails too, there is no
        /// further fallback: the error dialog is shown with type Http.
        /// </summary>
        private async Task SyncV5Data()
        {
            var versionData = GetVersionData();
            var request = new SyncDataV5Request
            {
                AppVersion = int.Parse(Xamarin.Essentials.AppInfo.BuildString),
                CompanyVersion = versionData.Company,
                ConfigVersion = versionData.Setting,
                LandmarkVersion = versionData.Landmark,
                OsType = (int)ModelUtils.OsType,
                PriceVersion = versionData.Price,
                RouteVersion = versionData.Route,
                FeedbackTypeVersion = versionData.FeedbackType,
                RouteVehicleVersion = versionData.RouteVehicle,
                VehicleTypeVersion = versionData.VehicleType,
                HighLightVersion = versionData.HighLight
            };
            
            Logger.Debug("Performance test SyncDataV5Controller");
            await new SyncDataV5Controller()
                .IsTimeOut(true)
                .SetRetry(3)
                .OnSubscribe(request)
                .OnError((code, response) =>
                {
                    ShowSyncError(JsonConvert.SerializeObject(response), SyncErrorType.Http);
                })
                .OnComplete(response =>
                {
                    SyncDataV5Complete(versionData, response);
                });
        }

        /// <summary>
        /// Builds the same request and adds an app id, which falls back to the package name when
        /// none is cached, and a company id, which is 0 when the entity is null. Both the success
        /// and the error response are converted to the V6 shape so the V6 handlers can be reused.
        /// </summary>
        private async Task SyncBaWayData(HostRealmEntity entity)
        {
            var versionData = GetVersionData();
            var request = new SyncDataBaWayRequest
            {
                AppVersion = int.Parse(Xamarin.Essentials.AppInfo.BuildString),
                CompanyVersion = versionData.Company,
                ConfigVersion = versionData.Setting,
                LandmarkVersion = versionData.Landmark,
                OsType = (int)ModelUtils.OsType,
                PriceVersion = versionData.Price,
                RouteVersion = versionData.Route,
                FeedbackTypeVersion = versionData.FeedbackType,
                RouteVehicleVersion = versionData.RouteVehicle,
                VehicleTypeVersion = versionData.VehicleType,
                HighLightVersion = versionData.HighLight,
                AppId = SharedCache.AppId ?? Xamarin.Essentials.AppInfo.PackageName,
                CompanyId = entity?.CompanyId ?? 0
            };
            await new SyncDataBaWayController()
                .SetRetry(3)
                .OnSubscribe(request)
                .OnError((i, response) => { SyncDataV6Error(i, ConvertBaWay2SyncDataV6Response(response)); })
                .OnComplete(response => { SyncDataV6Complete(versionData, ConvertBaWay2SyncDataV6Response(response)); });
        }

        /// <summary>
        /// The error code is not used. Only the serialized response is reported.
        /// </summary>
        private void SyncDataV6Error(ErrorCode i, SyncDataV6Response response)
        {
            ShowSyncError(JsonConvert.SerializeObject(response), SyncErrorType.Http);
        }
        
        /// <summary>
        /// Checked in order: a forced-update state shows the update dialog, and an updating state
        /// shows the maintenance notice. An empty response is an error if any of the six core
        /// versions is still 0 or less. For example, an empty reply on a first install with
        /// VehicleType 0 fails with NoData, while an empty reply when all six are positive
        /// continues with the stored data.
        /// </summary>
        private async void SyncDataV6Complete(VersionData mVersionData, SyncDataV6Response response)
        {
            if (response.CustSyncState == CustSyncState.Update)
            {
                ShowSyncUpdate();
                return;
            }

            if (response.CustSyncState == CustSyncState.Updating)
            {
                ShowSyncUpdatingNotify();
                return;
            }

            if (response.IsEmpty() && (mVersionData.Company <= 0 || mVersionData.VehicleType <= 0 || mVersionData.Price <= 0 || mVersionData.Landmark <= 0 || mVersionData.Route <= 0 || mVersionData.RouteVehicle <= 0))
            {
                ShowSyncError(JsonConvert.SerializeObject(response), SyncErrorType.NoData);
                return;
            }

            // Each category is written and its version advanced only when the response carries
            // rows for it. An empty list leaves both the table and the saved version unchanged.
            if (!response.IsEmptyCompanies())
            {
                CompanyDao.Sync(response.Companies);
                mVersionData.Company = response.CompanyVersion;
            }

            if (!response.IsEmptyVehicleTypes())
            {
                VehicleTypeDao.Sync(response.VehicleTypes);
                mVersionData.VehicleType = response.VehicleTypeVersion;
            }

            if (!response.IsEmptyPrices())
            {
                PriceDao.Sync(response.Prices);
                mVersionData.Price = response.PriceVersion;
            }

            if (!response.IsEmptyFeedBackTypes())
            {
                FeedbackTypeDao.Sync(response.FeedbackTypes);
                mVersionData.FeedbackType = response.FeedbackTypeVersion;
            }

            if (!response.IsEmptyLandmarks())
            {
                LandmarkDao.Sync(response.Landmarks);
                mVersionData.Landmark = response.LandmarkVersion;
            }

            if (!response.IsEmptyRoutes())
            {
                RouteDao.Sync(response.Routes);
                mVersionData.Route = response.RouteVersion;
            }

            if (!response.IsEmptyRouteVehicles())
            {
                RouteVehicleDao.Sync(response.RouteVehicles);
                mVersionData.RouteVehicle = response.RouteVehicleVersion;
            }

            if (!response.IsEmptyConfigs())
            {
                SettingDao.Sync(response.Configs);
                mVersionData.Setting = response.ConfigVersion;
            }

            // Highlights follow a different rule. Rows are synced when present, and an empty list
            // with a higher version clears the table. The highlight version is stored in every
            // case that reaches here, as is the rate-note version.
            if (!response.HighLights.Empty())
            {
                HighLightAddressDao.Sync(response.HighLights);
            } else if (response.HighLightVersion > mVersionData.HighLight)
            {
                HighLightAddressDao.DeleteAll();
            }
            mVersionData.HighLight = response.HighLightVersion;
            mVersionData.RateNote = response.RateNoteVersion;
            // The versions are saved only after all the tables are written, so an exception in an
            // earlier Sync call leaves the old versions stored.
            VersionDataDao.SyncUpdate(mVersionData);
            await SyncDataSuccess(mVersionData);
        }

        /// <summary>
        /// Same steps and rules as SyncDataV6Complete, but for the V5 response type. A change to
        /// one of the two methods needs the same change in the other.
        /// </summary>
        private async void SyncDataV5Complete(VersionData mVersionData, SyncDataV5Response response)
        {
            Logger.Debug("Performance test  SyncDataV5Complete 1");
            if (response.CustSyncState == CustSyncState.Update)
            {
                ShowSyncUpdate();
                return;
            }

            if (response.CustSyncState == CustSyncState.Updating)
            {
                ShowSyncUpdatingNotify();
                return;
            }

            if (response.IsEmpty() && (mVersionData.Company <= 0 || mVersionData.VehicleType <= 0 || mVersionData.Price <= 0 || mVersionData.Landmark <= 0 || mVersionData.Route <= 0 || mVersionData.RouteVehicle <= 0))
            {
                ShowSyncError(JsonConvert.SerializeObject(response), SyncErrorType.NoData);
                return;
            }

            if (!response.IsEmptyCompanies())
            {
                CompanyDao.Sync(response.Companies);
                mVersionData.Company = response.CompanyVersion;
            }

            if (!response.IsEmptyVehicleTypes())
            {
                VehicleTypeDao.Sync(response.VehicleTypes);
                mVersionData.VehicleType = response.VehicleTypeVersion;
            }

            if (!response.IsEmptyPrices())
            {
                PriceDao.Sync(response.Prices);
                mVersionData.Price = response.PriceVersion;
            }

            if (!response.IsEmptyFeedBackTypes())
            {
                FeedbackTypeDao.Sync(response.FeedbackTypes);
                mVersionData.FeedbackType = response.FeedbackTypeVersion;
            }

            if (!response.IsEmptyLandmarks())
            {
                LandmarkDao.Sync(response.Landmarks);
                mVersionData.Landmark = response.LandmarkVersion;
            }

            if (!response.IsEmptyRoutes())
            {
                RouteDao.Sync(response.Routes);
                mVersionData.Route = response.RouteVersion;
            }

            if (!response.IsEmptyRouteVehicles())
            {
                RouteVehicleDao.Sync(response.RouteVehicles);
                mVersionData.RouteVehicle = response.RouteVehicleVersion;
            }

            if (!response.IsEmptyConfigs())
            {
                SettingDao.Sync(response.Configs);
                mVersionData.Setting = response.ConfigVersion;
            }

            if (!response.HighLights.Empty())
            {
                HighLightAddressDao.Sync(response.HighLights);
            } else if (response.HighLightVersion > mVersionData.HighLight)
            {
                HighLightAddressDao.DeleteAll();
            }
            mVersionData.HighLight = response.HighLightVersion;
            mVersionData.RateNote = response.RateNoteVersion;
            VersionDataDao.SyncUpdate(mVersionData);
            Logger.Debug("Performance test  SyncDataV5Complete");
            await SyncDataSuccess(mVersionData);
        }

        /// <summary>
        /// Runs after the tables are written. Any exception from loading the data into memory,
        /// reading the token or updating the token is shown as a LoadData sync error.
        /// </summary>
        private async Task SyncDataSuccess(VersionData mVersionData)
        {
            try
            {
                Log("VersionData", mVersionData);
                // When no user is stored, an empty User is used. ShowNextPage later calls
                // IsRegister on it to choose between registration and booking.
                SessionStore.User = UserDao.GetLastOrDefault() ?? new User();
                Log("User", SessionStore.User);
                await LoadSyncData();
                
                var token = await FirebaseNotificationService.GetToken();
                // If Firebase returns no token, the cached token is copied into CoreStore. A new
                // token is stored in the cache for later launches.
                if (string.IsNullOrWhiteSpace(token))
                {
                    CoreStore.Current.TokenFirebase = SharedCache.TokenKeyFirebase;
                }
                else
                {
                    SharedCache.TokenKeyFirebase = token;
                }
                Log("Token Firebase:", CoreStore.Current.TokenFirebase);
                UiUtils.UpdateToken();
                Waiting.IsVisible = false;
                // PageMap.NavigationNextPage is set before the partner handler runs.
                InitNextPage();
                ShowNextPageByPartner();
            }
            catch(Exception e)
            {
                ShowSyncError(e.Message, SyncErrorType.LoadData);
            }
        }

        /// <summary>
        /// For a registered user, the checks run in order: location permission first, then GPS,
        /// then the main booking page. A user who is not registered goes to registration.
        /// </summary>
        public async void ShowNextPage()
        {
            Waiting.IsVisible = false;
            if (SessionStore.User.IsRegister())
            {
                if (!await PermissionUtils.IsLocationPermission())
                {
                    PageMap.ShowAlertLocationPermissionPage();
                    return;
                }

                // While GPS is off, the cached dialog offers a restart or the settings screen. Its
                // settings button checks GPS again and goes straight to main booking once GPS is
                // on.
                if (!await FuseLocationService.EnableGps())
                {
                    if (_popupEnableGps == null)
                    {
                        _popupEnableGps = PairDialog.Get()
                            .SetCloseWhenBackgroundIsClicked(false)
                            .SetMessage(Strings.GpsNotEnabled)
                            .SetCancelLabel(Strings.BtnRestart)
                            .SetCancelAction(a => { UiUtils.RestartApp(); })
                            .SetAcceptLabel(Core.Resources.Strings.BtnSetting)
                            .SetAcceptAction(async page =>
                            {
                                if (await FuseLocationService.EnableGps())
                                {
                                    await LocationUpdateChanged.StartLocationUpdateWhenEnableGps();
                                    PageMap.ToMainBooking();
                                }
                                else
                                {
                                    FuseLocationService.OpenLocationSettings();
                                }
                            });
                    }

                    // Keeps the dialog from being shown twice when this method runs again while it
                    // is already open.
                    if (LfPopupPage.IsShowing(_popupEnableGps))
                    {
                        return;
                    }

                    await LfPopupPage.DismissAll();
                    await _popupEnableGps.Show();
                    return;
                }

                PageMap.ToMainBooking();
            }
            else
            {
                RegisterUtils.ShowRegister();
            }
        }

        /// <summary>
        /// When IsTaxiG7 is set, LoadScreenByCaro is used, and it can be held in a
        /// LoadScreenByStaxi variable. Both handlers get this view model and the loaded user.
        /// </summary>
        private void ShowNextPageByPartner()
        {
            LoadScreenByStaxi showNextPage = SessionStore.Option.IsTaxiG7
                ? new LoadScreenByCaro(this)
                : new LoadScreenByStaxi(this);

            showNextPage.ShowNextPage(SessionStore.User);
        }

        /// <summary>
        /// The first matching theme flag wins, so the order matters. For example, IsJalbeTor2023 is
        /// tested before IsJalbeTor. Any other theme gets the default NavigationNextPage.
        /// </summary>
        private void InitNextPage()
        {
            if (AppThemeConfigUtils.IsGalteTix)
            {
                PageMap.NavigationNextPage = new NavigationNextPageByGalteTix();
            }

            else if (AppThemeConfigUtils.IsJalbeTor2023)
            {
                PageMap.NavigationNextPage = new NavigationNextPageByJalbeTor2023();
            }
            else if (AppThemeConfigUtils.IsJalbeTor)
            {
                PageMap.NavigationNextPage = new NavigationNextPageByJalbeTor();
            }
            else if (AppThemeConfigUtils.IsG7Taxi)
            {
                PageMap.NavigationNextPage = new NavigationNextPageOfG7();
            }
            else if (AppThemeConfigUtils.IsCynoVan)
            {
                PageMap.NavigationNextPage = new NavigationNextPageOfXt();
            }
            else
            {
                PageMap.NavigationNextPage = new NavigationNextPage();
            }
        }

        /// <summary>
        /// A forced update leaves only two choices: open the app store or stop the app. Neither one
        /// continues the launch.
        /// </summary>
        private async void ShowSyncUpdate()
        {
            Waiting.IsVisible = false;
            await LfPopupPage.DismissAll();
            await PairDialog.Get()
                .SetMessage(Strings.UpdateSoftware)
                .SetAcceptLabel(Strings.BtnUpdate)
                .SetAcceptAction(a => { NativeHelperService.OpenAppStore(); })
                .SetCancelLabel(Strings.BtnFinish)
                .SetCancelAction(a => NativeHelperService.StopApp())
                .Show();
        }

        /// <summary>
        /// The call button passes this method as the call popup's callback, so the notice comes
        /// back after the call popup.
        /// </summary>
        private async void ShowSyncUpdatingNotify()
        {
            Waiting.IsVisible = false;
            await LfPopupPage.DismissAll();
            await PairDialog.Get()
                .SetMessage(Strings.UpdatingSoftware)
                .SetAcceptLabel(Strings.BtnCall)
                .SetAcceptAction(a => { PageMap.ShowCallPopup(ShowSyncUpdatingNotify); })
                .SetCancelLabel(Strings.BtnFinish)
                .SetCancelAction(a => NativeHelperService.StopApp())
                .Show();
        }

        /// <summary>
        /// Hides the overlay and deletes the saved versions on every call, even when the dialog is
        /// already showing. The dialog text is set when the dialog is first built, so a description
        /// passed on a later call does not change it. Tapping the title opens the developer page.
        /// </summary>
        private async void ShowSyncError(string response, SyncErrorType syncErrorType, string description = null)
        {
            Waiting.IsVisible = false;
            VersionDataDao.DeleteAll();
            if (_popupPageError == null)
            {
                _popupPageError = PairDialog.Get()
                    .SetCloseWhenBackgroundIsClicked(false)
                    .SetTitle(Strings.Alert)
                    .SetTitleAction(popup => PageMap.ToDeveloper())
                    .SetMessage(description ?? Strings.SyncDataFail)
                    .SetAcceptLabel(Strings.BtnRestart)
                    .SetAcceptAction(a => UiUtils.RestartApp())
                    .SetCancelLabel(Strings.BtnFinish)
                    .SetCancelAction(a => NativeHelperService.StopApp());
            }

            if (LfPopupPage.IsShowing(_popupPageError))
            {
                return;
            }

            await LfPopupPage.DismissAll();
            await _popupPageError.Show();
            // The error is reported only when the dialog was actually shown on this call, not when
            // the early return above was taken.
            SendError(response, syncErrorType, description);
        }

        /// <summary>
        /// Reports the failure with the phone number of the last stored user, or of an empty User
        /// if none is stored. Failures of the report itself are ignored.
        /// </summary>
        private async void SendError(string response, SyncErrorType syncErrorType, string description = "")
        {
            var user = UserDao.GetLastOrDefault() ?? new User();
            var request = new SyncErrorRequest
            {
                PhoneNumber = user.Phone,
                Response = response,
                SyncErrorType = syncErrorType,
                Description = description
            };
            await new SyncErrorController()
                .OnSubscribe(request)
                .OnError((i, errorResponse) =>
                {
                    //Do nothing
                })
                .OnComplete();
        }

        /// <summary>
        /// Turns the synced tables into in-memory state. It loads companies and vehicle types,
        /// builds a landmark-to-region map with sorted routes and per-route vehicle lists, restores
        /// an unfinished booking, and prepares the pickup address and the map marker resources.
        /// </summary>
        private async Task LoadSyncData()
        {
            Logger.Debug("Performance test LoadSyncData");
            try
            {
                // Enum.GetValues returns values sorted by their numbers, so Last is the highest
                // BusinessVersion. Any exception here, for example from an empty enum, is
                // swallowed and the cached value stays as it was.
                SharedCache.LibVersionApp = new PreferenceVersionApp
                {
                    LibVersion = (int) Enum.GetValues(typeof(BusinessVersion)).Cast<BusinessVersion>().Last()
                };
            }
            catch (Exception)
            {
            }
            
            // Config and style are reloaded here because the settings table may have just changed.
            ConfigParam.LoadDefaultConfig();
            AppThemeConfigUtils.ResetAppStyleConfig();

            SessionStore.Current.Companies = CompanyDao.All();
            SessionStore.Current.VehicleTypes = VehicleTypeDao.All();

            var landmarks = LandmarkDao.All();
            var routes = RouteDao.All()?.ToList();
            var routeVehicleTypes = RouteVehicleDao.All();

            var map = new Dictionary<int, RegionArea>();
            foreach (var lm in landmarks)
            {
                if (lm == null) continue;
                var region = new RegionArea(lm) {Routes = routes.Where(route => route.LandmarkId == lm.LandmarkId).ToList()};

                // A landmark with no routes is skipped and does not appear in Regions.
                if (region.Routes is not {Count: > 0}) continue;
                var activeRoute = region.Routes.Find(route => route.IsActive);

                // When no route is active, the first route in filter order, taken before the sort
                // below, becomes the active one.
                if (activeRoute == null)
                {
                    region.Routes[0].IsActive = true;
                }

                // Routes are ordered by RouteOrder through Utils.Increase. The region's company is
                // then looked up from the first route in that sorted order, and it is null when no
                // CompanyKey matches.
                region.Routes.Sort((a, b) => Utils.Increase(a.RouteOrder, b.RouteOrder));

                region.Company = SessionStore.Current.Companies
                    .Find(company => company.CompanyKey == region.Routes[0].CompanyId);

                foreach (var route in region.Routes)
                {
                    // Each route-vehicle link is turned into a VehicleType, and links to unknown
                    // vehicle ids are skipped. Each link gets its own clone, so a vehicle active
                    // on route A and inactive on route B keeps separate flags and order on each
                    // route, and the shared VehicleTypes list is left unchanged.
                    var routeVehicles = routeVehicleTypes.Where(type => route.RouteId == type.RouteId).ToList();
                    var result = new List<VehicleType>();
                    foreach (var rv in routeVehicles)
                    {
                        VehicleType vehicleType = SessionStore.Current.VehicleTypes
                            .Find(v => v.VehicleId == rv.VehicleId);

                        if (vehicleType == null)
                        {
                            continue;
                        }

                        var cloned = (VehicleType) vehicleType.Clone();
                        cloned.IsActive = rv.IsVehicleActive;
                        cloned.DefaultActive = rv.IsVehicleActive;
                        cloned.Orders = rv.VehicleStt;
                        result.Add(cloned);
                    }

                    // Sorted by the link's order value. If no vehicle is active and none counts as
                    // "all" for BookingUtils.IsAll, the first vehicle becomes active. An empty
                    // list stays empty.
                    result.Sort((type, vehicleType) => Utils.Increase(type.Orders, vehicleType.Orders));
                    var activeIndex = result.FindIndex(vehicleType => vehicleType.IsActive||BookingUtils.IsAll(vehicleType));
                    if (activeIndex == -1 && result.Count > 0) result[0].IsActive = true;
                    route.VehicleTypes = result;
                }

                map.Put(lm.LandmarkId, region);
            }

            SessionStore.Current.Regions = map;

            // Only on launches after the first, a booking that was not finished is restored from
            // history. If one was restored with a known route id, its route is replaced by the
            // freshly synced route with the same id, or by null if that route is gone.
            if (!Xamarin.Essentials.VersionTracking.IsFirstLaunchEver)
            {
                List<BookedHistory> histories = BookedHistoryDao.All();
                bool update = UpdateOldBooked(histories);
                if (update && SessionStore.ActiveBooked.Route != null && SessionStore.ActiveBooked.Route.RouteId > 0 &&
                    routes != null && routes.Count > 0)
                {
                    SessionStore.ActiveBooked.Route =
                        routes.Find(c => c.RouteId == SessionStore.ActiveBooked.Route.RouteId);
                }
            }

            // A booking still in its initial step needs a pickup address before the main page
            // opens.
            if (SessionStore.ActiveBooked.State == BookedStep.Initbook)
            {
                await UpdateSrcAddress();
            }

            SessionStore.ActiveBooked.UpdateActiveRegion();
            await VehicleMarkerProcess.InitMarkerResource();
            Logger.Debug("Performance test LoadSyncData end");
        }

        /// <summary>
        /// Returns whether a booking was restored. With MODULE_BOOKING_CAR, bookings in the
        /// CaughtCar step count as unfinished as well. Scheduled bookings never count. When several
        /// match, the earliest CaughtTime wins: with times t1 &lt; t2, the t1 entry is restored,
        /// and its utility services are loaded by its id.
        /// </summary>
        private bool UpdateOldBooked(List<BookedHistory> list)
        {
            if (list.Count <= 0)
            {
                return false;
            }

            List<BookedHistory> historyOld;
            if (ConfigParam.GetBoolean("MODULE_BOOKING_CAR"))
            {
                historyOld = list.Where(history => (history.State == BookedStep.Initbook ||
                                                    history.State == BookedStep.CarsInfo ||
                                                    history.State == BookedStep.CaughtCar) && !history.IsSchedule)
                    .ToList();
            }
            else
            {
                historyOld = list.Where(
                        history => ((history.State == BookedStep.Initbook || history.State == BookedStep.CarsInfo) &&
                                    !history.IsSchedule))
                    .ToList();
            }

            if (historyOld.Count <= 0)
            {
                return false;
            }

            historyOld.Sort((x, y) => DateTimeOffset.Compare(x.CaughtTime, y.CaughtTime));
            SessionStore.ActiveBooked.Set(historyOld.First());
            SessionStore.ActiveBooked.UtilitiesServices =
                UtilitiesServiceDao.GetByBookId(SessionStore.ActiveBooked.Id);
            Log("Old booked =>>>", SessionStore.ActiveBooked);
            return true;
        }

        /// <summary>
        /// Sets the active booking's pickup address. An unknown position is refreshed from the
        /// device when permission allows. A still-unknown position uses the last cached location.
        /// Otherwise the current coordinates are reverse-geocoded, with the cached location used if
        /// the lookup returns null.
        /// </summary>
        private async Task UpdateSrcAddress()
        {
            Logger.Debug("Performance test UpdateSrcAddress");
            ActiveBookedStore active = SessionStore.ActiveBooked;
            if (SessionStore.CurrentLocation.IsOrigin() && await PermissionUtils.IsLocationPermission())
            {
                Xamarin.Essentials.Location location = await FuseLocationService.GetLocationAsync();
                if (location != null)
                {
                    SessionStore.CurrentLocation = new Position(location.Latitude, location.Longitude);
                }
            }

            // This second check also catches the case where the device returned no location above.
            if (SessionStore.CurrentLocation.IsOrigin())
            {
                active.SrcAddress = new BaAddress(SharedCache.LastLocation);
            }
            else
            {
                BaAddressSerialize response =
                    await new GetAddressController().Post(new BaGeocodingRequest
                    {
                        Lat = SessionStore.CurrentLat.Float(),
                        Lng = SessionStore.CurrentLng.Float()
                    });
                if (response != null)
                {
                    active.SrcAddress = new BaAddress
                    {
                        Lat = SessionStore.CurrentLat.Float(),
                        Lng = SessionStore.CurrentLng.Float(),
                        FormattedAddress = UiUtils.GetAddress(response),
                    };
                }
                else
                {
                    active.SrcAddress = new BaAddress(SharedCache.LastLocation);
                }
            }
        }

        private void Log(string tag, object o)
        {
            Logger.Debug(tag, o, null);
        }

        /// <summary>
        /// Maps the gateway response onto the V6 shape field by field, so the V6 completion and
        /// error handlers can process it. A null response returns null. Highlights are copied into
        /// new HighlightAddressSyncV2 items, and a null highlight list would make Select throw.
        /// </summary>
        private SyncDataV6Response ConvertBaWay2SyncDataV6Response(SyncDataBaWayResponse response)
        {
            if (response == null) return null;
            return new SyncDataV6Response
            {
                Companies = response.Companies,
                Configs = response.Configs,
                Landmarks = response.Landmarks,
                Prices = response.Prices,
                Routes = response.Routes,
                CompanyVersion = response.CompanyVersion,
                ConfigVersion = response.ConfigVersion,
                FeedbackTypes = response.FeedbackTypes,
                HighLights = response.HighLights.Select(item => new HighlightAddressSyncV2
                {
                    ImageLink = item.ImageLink,
                    Lng = item.Lng,
                    Description = item.Description,
                    Lat = item.Lat,
                    Address = item.Address,
                    Id = item.Id,
                    Name = item.Name,
                    SaleOff = item.SaleOff
                }).ToList(),
                LandmarkVersion = response.LandmarkVersion,
                PriceVersion = response.PriceVersion,
                RouteVehicles = response.RouteVehicles,
                RouteVersion = response.RouteVersion,
                VehicleTypes = response.VehicleTypes,
                CustSyncState = response.CustSyncState,
                FeedbackTypeVersion = response.FeedbackTypeVersion,
                HighLightVersion = response.HighLightVersion,
                RateNoteVersion = response.RateNoteVersion,
                RouteVehicleVersion = response.RouteVehicleVersion,
                VehicleTypeVersion = response.VehicleTypeVersion,
            };
        }

        /// <summary>
        /// Decides whether a storage permission is needed before the launch goes on, and when it
        /// is, routes the platform's answer back to the owning view model.
        /// </summary>
        private class LoadScreenStoragePermission
        {
            protected LoadScreenViewModel ViewModel { get; }
            public LoadScreenStoragePermission(LoadScreenViewModel viewModel)
            {
                ViewModel = viewModel;
            }

            /// <summary>
            /// In every other case the flow goes straight to HandlePermissionsStateSuccess, with no
            /// prompt. The 2 passed to CheckPermissions is the request code for this check.
            /// </summary>
            public virtual void OnAppearView()
            {
                // Older Android versions do not request storage permission automatically,
                // but it is needed for the log files written to external storage.
                if (Utils.Android && Logger.IsEnable && !AndroidVersion.TargetQ)
                {
                    NativeHelperService.Current.CheckPermissions(GetUsingPermissions(),
                        HandlePermissionsState, 2);
                }
                else
                {
                    ViewModel.HandlePermissionsStateSuccess();
                }            
            }

            /// <summary>
            /// On Android R and above the array is empty, so the check has nothing to request.
            /// Below R, write access to external storage is requested.
            /// </summary>
            protected virtual string[] GetUsingPermissions()
            {
                if (AndroidVersion.R)
                {
                    return System.Array.Empty<string>();
                }

                return new[] { "android.permission.WRITE_EXTERNAL_STORAGE" };
            }

            /// <summary>
            /// Shows a single-button dialog that opens the app settings. Nothing here retries the
            /// check. It runs again only when OnAppearView is called again.
            /// </summary>
            private async void ShowPermissionFail(string msg)
            {
                await LfPopupPage.DismissAll();
                await UnitDialog.Get()
                    .SetMessage(msg)
                    .SetAcceptLabel(Core.Resources.Strings.BtnSetting)
                    .SetAcceptAction(page => NativeHelperService.Current.OpenAppSetting())
                    .Show();
            }
            
            
            /// <summary>
            /// Granted dismisses the top popup and continues. Denied waits 500 ms and then shows
            /// the settings prompt. Any other state is ignored, so the launch stays where it is.
            /// </summary>
            private async void HandlePermissionsState(PermissionState state)
            {
                if (state == PermissionState.Granted)
                {
                    await LfPopupPage.DismissAsync();

                    ViewModel.HandlePermissionsStateSuccess();
                }
                else if (state == PermissionState.Denied)
                {
                    await Task.Delay(500);
                    ShowPermissionFail(Strings.PermissionSettingsAlert);
                }
            }
        }
    }
}    
