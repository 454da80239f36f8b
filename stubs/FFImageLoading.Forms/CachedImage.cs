// Stand-in for FFImageLoading.Forms' CachedImage: a view that shows a Forms ImageSource and reports its pixel size once read.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading.Work;
using SkiaSharp;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage), null,
                propertyChanged: (b, o, n) => ((CachedImage)b).Load());

        /// <summary>
        /// Aspect, both placeholders and BitmapOptimizations are only stored. Load never reads
        /// them, so nothing is scaled, downsampled or shown while loading or after an error, unlike
        /// FFImageLoading's CachedImage.
        /// </summary>
        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);

        public static readonly BindableProperty LoadingPlaceholderProperty =
            BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage), null);

        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage), null);

        public static readonly BindableProperty BitmapOptimizationsProperty =
            BindableProperty.Create(nameof(BitmapOptimizations), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty RetryCountProperty =
            BindableProperty.Create(nameof(RetryCount), typeof(int), typeof(CachedImage), 0);

        public static readonly BindableProperty RetryDelayProperty =
            BindableProperty.Create(nameof(RetryDelay), typeof(int), typeof(CachedImage), 250);

        static readonly HttpClient http = new HttpClient();

        ScheduledWork work;

        public event EventHandler<CachedImageEvents.SuccessEventArgs> Success;

        public event EventHandler<CachedImageEvents.FinishEventArgs> Finish;

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public Aspect Aspect
        {
            get { return (Aspect)GetValue(AspectProperty); }
            set { SetValue(AspectProperty, value); }
        }

        public ImageSource LoadingPlaceholder
        {
            get { return (ImageSource)GetValue(LoadingPlaceholderProperty); }
            set { SetValue(LoadingPlaceholderProperty, value); }
        }

        public ImageSource ErrorPlaceholder
        {
            get { return (ImageSource)GetValue(ErrorPlaceholderProperty); }
            set { SetValue(ErrorPlaceholderProperty, value); }
        }

        public bool BitmapOptimizations
        {
            get { return (bool)GetValue(BitmapOptimizationsProperty); }
            set { SetValue(BitmapOptimizationsProperty, value); }
        }

        public int RetryCount
        {
            get { return (int)GetValue(RetryCountProperty); }
            set { SetValue(RetryCountProperty, value); }
        }

        public int RetryDelay
        {
            get { return (int)GetValue(RetryDelayProperty); }
            set { SetValue(RetryDelayProperty, value); }
        }

        /// <summary>
        /// Load only decodes the pixel size of Source and renders nothing. This stub keeps no
        /// memory or disk cache, so a URI is fetched again over HttpClient on each change, whereas
        /// FFImageLoading caches and displays the image.
        /// </summary>
        void Load()
        {
            work?.Cancel();
            var source = Source;
            if (source == null)
                return;
            var current = new ScheduledWork();
            work = current;
            var retries = RetryCount;
            var delay = RetryDelay;
            Task.Run(async () =>
            {
                ImageInformation info = null;
                for (int attempt = 0; attempt <= retries && info == null && !current.IsCancelled; attempt++)
                {
                    if (attempt > 0)
                        await Task.Delay(delay).ConfigureAwait(false);
                    info = await ReadSizeAsync(source, current.Token).ConfigureAwait(false);
                }
                OnMainThread(() =>
                {
                    if (info != null && !current.IsCancelled)
                        Success?.Invoke(this, new CachedImageEvents.SuccessEventArgs(info));
                    Finish?.Invoke(this, new CachedImageEvents.FinishEventArgs(current));
                });
            });
        }

        static async Task<ImageInformation> ReadSizeAsync(ImageSource source, CancellationToken token)
        {
            try
            {
                Stream stream = null;
                if (source is FileImageSource file)
                {
                    if (File.Exists(file.File))
                        stream = File.OpenRead(file.File);
                }
                else if (source is UriImageSource uri)
                {
                    var bytes = await http.GetByteArrayAsync(uri.Uri).ConfigureAwait(false);
                    stream = new MemoryStream(bytes);
                }
                else if (source is StreamImageSource streamSource && streamSource.Stream != null)
                {
                    stream = await streamSource.Stream(token).ConfigureAwait(false);
                }
                if (stream == null)
                    return null;
                using (stream)
                {
                    var memory = new MemoryStream();
                    await stream.CopyToAsync(memory).ConfigureAwait(false);
                    memory.Position = 0;
                    using (var codec = SKCodec.Create(memory))
                    {
                        if (codec == null)
                            return null;
                        // CurrentWidth and CurrentHeight equal the original size here, while
                        // FFImageLoading reports the downsampled size in them.
                        return new ImageInformation(codec.Info.Width, codec.Info.Height);
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        static void OnMainThread(Action action)
        {
            try
            {
                Device.BeginInvokeOnMainThread(action);
            }
            catch (InvalidOperationException)
            {
                action();
            }
        }
    }

    public static class CachedImageEvents
    {
        public class SuccessEventArgs : EventArgs
        {
            public SuccessEventArgs(ImageInformation imageInformation)
            {
                ImageInformation = imageInformation;
            }

            public ImageInformation ImageInformation { get; }
        }

        public class FinishEventArgs : EventArgs
        {
            public FinishEventArgs(IScheduledWork scheduledWork)
            {
                ScheduledWork = scheduledWork;
            }

            public IScheduledWork ScheduledWork { get; }
        }
    }
}
