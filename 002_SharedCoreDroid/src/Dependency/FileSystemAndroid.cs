/*
 * Provides Android file-system paths, screenshot saving and properties-file loading behind
 * IFileSystem, and registers it with the Xamarin.Forms dependency service. The folder properties
 * use the app-specific external files directory when AndroidVersion.TargetR is set, and the shared
 * external storage root otherwise. CaptureAndSaveAsync sends the AndroidVersion.Q case to a
 * MediaStore insert under DCIM. Other cases go through a storage permission check, a PNG capture
 * of the current activity's window, and a direct file write under PublicExternalFolder. Both save
 * paths report through the callback: a path or content URI on success, and an empty string on a
 * handled failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.OS;
using Java.IO;
using Java.Util;
using Shared.Core.Dependency;
using Shared.Core.Log;
using Xamarin.Essentials;
using Environment = Android.OS.Environment;
using FileIO = System.IO.File;

[assembly: Xamarin.Forms.Dependency(typeof(Shared.Core.Droid.Dependency.FileSystemAndroid))]

namespace Shared.Core.Droid.Dependency
{
    public class FileSystemAndroid : IFileSystem
    {
        /// <summary>
        /// Resolves through the current activity on every read, so an activity must exist. The null
        /// argument asks for the root of the app's external files directory. The result is null if
        /// that directory is unavailable.
        /// </summary>
        public string InternalFolder => Platform.CurrentActivity.GetExternalFilesDir(null)?.AbsolutePath;

        public string PublicExternalFolder
        {
            get
            {
                // Gives the same directory as InternalFolder when TargetR is set; otherwise it
                // gives the root of shared external storage.
                if (AndroidVersion.TargetR)
                {
                    return Platform.CurrentActivity.GetExternalFilesDir(null)?.AbsolutePath;
                }
                else
                {
                    Logger.Debug($"FileSystem.AppDataDirectory = ", FileSystem.AppDataDirectory);
                    return global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                }
            }
        }

        public string PathDirectoryDownloads
        {
            get
            {
                if (AndroidVersion.TargetR)
                {
                    return Platform.CurrentActivity.GetExternalFilesDir(Environment.DirectoryDownloads)?.AbsolutePath;
                }

                // Builds the path by hand, for example "/storage/emulated/0" + "/" + "Download".
                return global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + Java.IO.File.Separator + Environment.DirectoryDownloads;
            }
        }

        /// <summary>
        /// In the AndroidVersion.Q case the returned task is already complete, because the
        /// MediaStore write runs synchronously. The other branch completes only after the
        /// permission prompt, the capture delay and the file write.
        /// </summary>
        public async Task CaptureAndSaveAsync(string fileName, Action<string> callback, string folderName = "")
        {
            if (AndroidVersion.Q)
            {
                CaptureAndSaveAsyncAndroidQ(fileName, callback, fileName);
                return;
            }

            await CaptureAndSaveAsyncLtQ(fileName, callback, folderName);
        }

        private async Task CaptureAndSaveAsyncLtQ(string fileName, Action<string> callback, string folderName = "")
        {
            // A refusal throws instead of calling the callback, because this check sits outside
            // the try block below.
            var storagePermissionGranted = await RequestStoragePermission();

            if (!storagePermissionGranted)
            {
                var missingPermissions = string.Join(", ", new List<string>
                {
                    nameof(Permissions.StorageWrite),
                });
                throw new System.Exception(missingPermissions + " permission(s) are required.");
            }

            try
            {
                var pngBytes = await CaptureScreenAsync();
                Logger.Debug($"CaptureAndSaveAsync folderName = {folderName}/{fileName} {folderName}");

                // With an empty folderName, Path.Combine returns PublicExternalFolder itself, so
                // the file lands in that root.
                var folderPath = Path.Combine(PublicExternalFolder, folderName);

                if (!Directory.Exists(folderPath))
                {
                    // CreateDirectory also creates any missing parent directories.
                    Directory.CreateDirectory(folderPath);
                }

                // For example, folderPath ".../Pictures" and fileName "shot.png" give
                // ".../Pictures/shot.png", which is also the value passed to the callback.
                var filePath = folderPath + "/" + fileName;
                // Create: an existing file with the same name is replaced.
                using (var sourceStream = FileIO.Open(filePath, FileMode.Create))
                {
                    // FileMode.Create leaves the file empty, so seeking to the end keeps the write
                    // at offset 0.
                    sourceStream.Seek(0, SeekOrigin.End);
                    await sourceStream.WriteAsync(pngBytes, 0, pngBytes.Length);
                }

                callback?.Invoke(filePath);
            }
            catch (System.Exception exception)
            {
                // Any failure from capture through write is logged and reported as an empty string
                // rather than rethrown.
                Logger.Debug("CaptureAndSaveAsync Exception", exception.Message);
                callback?.Invoke(string.Empty);
            }
        }

        /// <summary>
        /// Inserts a DCIM image record into MediaStore first, then streams the PNG into the URI
        /// that the insert returns; folderName is never read.
        /// </summary>
        private void CaptureAndSaveAsyncAndroidQ(string fileName, Action<string> callback, string folderName = "")
        {
            var contentValues = new global::Android.Content.ContentValues();
            // These keys are the MediaStore column names for display name, MIME type and relative
            // path, so the picture is listed under DCIM as fileName.
            contentValues.Put("_display_name", fileName);
            contentValues.Put("mime_type", "image/png");
            contentValues.Put("relative_path", Environment.DirectoryDcim);

            var resolver = Platform.CurrentActivity.ContentResolver;
            Android.Net.Uri imageUri = null;

            try
            {
                var mediaStoreCollection = global::Android.Provider.MediaStore.Images.Media.ExternalContentUri;
                imageUri = resolver.Insert(mediaStoreCollection, contentValues);

                if (imageUri == null)
                {
                    throw new System.IO.IOException("Failed to create new MediaStore record.");
                }


                // Captures immediately, without the one-second delay that CaptureScreenAsync uses.
                var view = Platform.CurrentActivity.Window.DecorView;

                view.DrawingCacheEnabled = true;
                var bitmap = view.GetDrawingCache(true);

                using (System.IO.Stream stream = resolver.OpenOutputStream(imageUri))
                {
                    if (stream == null)
                    {
                        throw new System.IO.IOException("Failed to open output stream.");
                    }

                    // PNG is lossless, so quality 0 does not degrade the image. A false return
                    // becomes an IOException so that the catch block removes the record.
                    if (!bitmap.Compress(global::Android.Graphics.Bitmap.CompressFormat.Png, 0, stream))
                    {
                        throw new System.IO.IOException("Failed to save bitmap.");
                    }
                }

                // Success reports the content URI string, not a file path.
                callback?.Invoke(imageUri.ToString());

            }
            catch (System.IO.IOException e)
            {
                if (imageUri != null)
                {
                    // Don't leave an orphan entry in the MediaStore
                    resolver.Delete(imageUri, null, null);
                }
                Logger.Debug("CaptureAndSaveAsyncAndroidQ Exception", e.Message);
                callback?.Invoke(string.Empty);
            }
        }

        /// <summary>
        /// Waits one second, reads the window's drawing cache, compresses it to PNG bytes in
        /// memory, then disables the cache again.
        /// </summary>
        private async Task<byte[]> CaptureScreenAsync()
        {
            await Task.Delay(1000);
            var view = Platform.CurrentActivity.Window.DecorView;

            view.DrawingCacheEnabled = true;
            var bitmap = view.GetDrawingCache(true);

            byte[] pngBytes;
            using (MemoryStream ms = new MemoryStream())
            {
                bitmap.Compress(global::Android.Graphics.Bitmap.CompressFormat.Png, 0, ms);
                pngBytes = ms.ToArray();
            }

            view.DrawingCacheEnabled = false;

            return pngBytes;
        }

        /// <summary>
        /// Returns null for a blank path, a missing file or any read error. Otherwise it maps every
        /// key of the Java properties file to its value; for example, a line "host=abc" yields
        /// {"host": "abc"}.
        /// </summary>
        public Dictionary<string, string> LoadProperties(string pathFile)
        {
            if (string.IsNullOrWhiteSpace(pathFile))
            {
                return null;
            }

            try
            {
                if (!FileIO.Exists(pathFile))
                {
                    return null;
                }

                // The existence check above means OpenOrCreate only opens here.
                // FileShare.ReadWrite lets other handles keep writing while the file is read.
                using var stream = new FileStream(pathFile, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);

                var props = new Properties();
                props.Load(stream);
                stream.Close();
                Logger.Debug("LoadProperties", props.StringPropertyNames());
                // Property names form a set, so ToDictionary cannot hit a duplicate key.
                return props.StringPropertyNames().ToDictionary(key => key, props.GetProperty);
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true without asking when AndroidVersion.Marshmallow is not set. Otherwise it
        /// checks StorageWrite; if that is not granted, it requests it once and returns whether the
        /// request succeeded.
        /// </summary>
        private async Task<bool> RequestStoragePermission()
        {
            if (!AndroidVersion.Marshmallow)
            {
                return true;
            }

            var storageWritePermission = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

            if (storageWritePermission != PermissionStatus.Granted)
            {
                Logger.Debug("Does not have storage permission granted, requesting.");
                var writeStatus = await Permissions.RequestAsync<Permissions.StorageWrite>();

                if (writeStatus != PermissionStatus.Granted)
                {
                    Logger.Debug("Storage permission Denied.");
                    return false;
                }
            }
            return true;
        }
    }
}
