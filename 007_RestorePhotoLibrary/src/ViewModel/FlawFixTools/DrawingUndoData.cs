using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Imaging;

namespace RestorePhotoLibrary.ViewModel.FlawFixTools
{
    /// <summary>
    /// The pixels of one rect as they were before a brush step. It owns the unmanaged buffer it is
    /// given (allocated with Marshal.AllocHGlobal) and copies it, so the caller may free its own.
    /// </summary>
    public unsafe class DrawingUndoData
    {
        public DrawingUndoData(Int32Rect rect, byte* pixels, int byteLength)
        {
            Rect = rect;
            Pixels = new byte[byteLength];
            Marshal.Copy((IntPtr)pixels, Pixels, 0, byteLength);
        }

        public Int32Rect Rect { get; }

        public byte[] Pixels { get; }
    }

    /// <summary>
    /// One stroke: its frames are written back newest first, so the oldest pixels win.
    /// </summary>
    public class DrawingUndoAction
    {
        private readonly WriteableBitmap _bitmap;
        private readonly Stack<DrawingUndoData> _frames = new Stack<DrawingUndoData>();

        public DrawingUndoAction(WriteableBitmap bitmap)
        {
            _bitmap = bitmap;
        }

        public bool HasFrames => _frames.Count > 0;

        public void PushFrame(DrawingUndoData frame)
        {
            _frames.Push(frame);
        }

        public void Undo()
        {
            while (_frames.Count > 0)
            {
                var frame = _frames.Pop();
                _bitmap.WritePixels(frame.Rect, frame.Pixels, frame.Rect.Width * 4, 0);
            }
        }
    }
}
