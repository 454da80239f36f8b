/*
 * Lets the user pick or take a photo, shows it in ImgBill and, once that image loads, displays its
 * original size, scales it to 700 pixels wide with the same aspect ratio through the platform
 * resizer, and uploads the result. The chosen file is held in a field that the load callback
 * reads, so nothing is resized until a photo has been picked or taken.
 */
using FFImageLoading;
using BridaLix.DependencyServices;
using BridaLix.Helpers;
using BridaLix.Models;
using BridaLix.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    public partial class ImageResizeTest : ContentPage
    {
        /// <summary>
        /// Set by both button handlers; ResizeImage reads it later and does nothing while it is
        /// null.
        /// </summary>
        MediaFile _file;
        public ImageResizeTest()
        {
            InitializeComponent();
            
        }
        
        private void ImgBill_Success(object sender, FFImageLoading.Forms.CachedImageEvents.SuccessEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => {
                lblAlto.Text = $"Alto: {e.ImageInformation.OriginalHeight}";
                lblAncho.Text = $"Ancho: {e.ImageInformation.OriginalWidth}";

                // Every successful load of ImgBill starts a resize and upload, so picking another
                // photo uploads again.
                ResizeImage(e.ImageInformation.OriginalWidth, e.ImageInformation.OriginalHeight);
            });
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions());
            _file = file;
            if (_file == null)
                return;
            // Setting the source starts the load that ends in ImgBill_Success.
            ImgBill.Source = _file.Path;
        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            var fileName = "BillImage";
            var file = await CrossMedia.Current.TakePhotoAsync(
                new StoreCameraMediaOptions()
                {
                    Directory = "temp",
                    Name = fileName,
                });
            _file = file;
            if (_file == null)
                return;
            ImgBill.Source = _file.Path;
        }

        public async void ResizeImage(float width, float height)
        {            
            if (_file != null)
            {
                var resizer = DependencyService.Get<IResizerImage>();

                Stream originalStream = _file.GetStream();

                int NEW_WIDTH = 700;

                // Keeps the aspect ratio: a 1400 x 1000 image gives (1000 / 1400) * 700 = 500.
                float NEW_HEIGHT = ((height / width) * NEW_WIDTH);

                byte[] bytes;
                // The resizer takes a byte array, so the photo stream is copied into memory first.
                using (MemoryStream ms = new MemoryStream())
                {
                    originalStream.CopyTo(ms);
                    bytes = ms.ToArray();
                }

                Stream newStream = new MemoryStream(resizer.Resize(bytes, NEW_WIDTH, NEW_HEIGHT));

                 var hservice = new HttpHelper<BillModel>();

                await hservice.PostServiceStreamFileAsync(
                    $"comprobantePago/ImagenComprobante",
                    newStream,
                    ".jpg", 0);

                // The second labels change only on an OK response; any other status leaves them as
                // they were.
                if (hservice.ResponseMessage.StatusCode == HttpStatusCode.OK)
                {
                    lblAlto2.Text = $"Alto: {NEW_HEIGHT}";
                    lblAncho2.Text = $"Ancho: {NEW_WIDTH}";
                }
            }
        }

        /// <summary>
        /// A load of ImgBill2 writes that image's original size into the same labels ResizeImage
        /// sets.
        /// </summary>
        private void ImgBill2_Success(object sender, FFImageLoading.Forms.CachedImageEvents.SuccessEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => {
                lblAlto2.Text = $"Alto: {e.ImageInformation.OriginalHeight}";
                lblAncho2.Text = $"Ancho: {e.ImageInformation.OriginalWidth}";
            });
        }
    }
}
