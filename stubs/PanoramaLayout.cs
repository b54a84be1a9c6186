// Stand-in for the maker's PanoramaLayout library: the mediator between a panorama image and its
// PTZ camera. Its image maths is a plain linear mapping: a rectangle's centre gives pan and tilt
// in degrees at one pixel a degree, and its width gives the zoom (100 pixels wide is 1x).
using System;
using System.Drawing;
using CommonLib;
using CommonLib.Channels;

namespace PanoramaLayout
{
    public class PTZInfo
    {
        public double horAngle;
        public double verAngle;
        public double zoomRatio;
    }

    public class PanoImage
    {
        public byte[] m_btFrame;
        public int m_nBufferSize;
        public int m_nWidth;
        public int m_nHeight;
    }

    public class PanoramaLayoutMediator
    {
        private PTZInfo m_CurrentPtzInfo = new PTZInfo();

        /// <summary>The linear mapping needs neither the panorama's settings nor its layout.</summary>
        public void SetPanoramaInfo(Guid nLayoutUID) { }
        public void SetCurrentLayout(Layout layout) { }
        public PTZInfo GetCurrentPtzInfo() { return m_CurrentPtzInfo; }
        public void SetCurrentPtzInfo(PTZInfo info) { m_CurrentPtzInfo = info; }

        /// <summary>PTZ replies carry no panorama data for this mapping.</summary>
        public void OnResponse(RequestObj ResObj) { }

        public PTZInfo GetPTZInfoByRect(Rectangle rect)
        {
            return new PTZInfo { horAngle = rect.X, verAngle = rect.Y, zoomRatio = rect.Width > 0 ? 100.0 / rect.Width : 1.0 };
        }

        /// <summary>The centred rectangle for a camera position; false without an image to place it on.</summary>
        public bool GetRectByPTZInfo(PanoImage image, float fPan, float fTilt, float fZoom, ref Rectangle rect)
        {
            if (image == null || image.m_btFrame == null || fZoom <= 0)
                return false;
            int nSize = (int)(100 / fZoom);
            rect = new Rectangle((int)fPan, (int)fTilt, nSize, nSize);
            return true;
        }

        /// <summary>The bitmap's pixels as BGRA bytes, row by row.</summary>
        public byte[] ConvertBGRAImage(Bitmap bmp)
        {
            byte[] buffer = new byte[bmp.Width * bmp.Height * 4];
            int nIndex = 0;
            for (int y = 0; y < bmp.Height; y++)
            {
                for (int x = 0; x < bmp.Width; x++)
                {
                    Color c = bmp.GetPixel(x, y);
                    buffer[nIndex++] = c.B;
                    buffer[nIndex++] = c.G;
                    buffer[nIndex++] = c.R;
                    buffer[nIndex++] = c.A;
                }
            }
            return buffer;
        }
    }
}
