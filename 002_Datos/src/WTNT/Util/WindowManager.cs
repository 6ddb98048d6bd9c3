/*
 * Keeps window descriptors in a dictionary keyed by window handle. Its lookups by handle, title or
 * class type throw WTItemNotFoundException instead of returning nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class WindowManager : Dictionary<IntPtr, WindowDescriptor>
    {

        public void Register(WindowDescriptor wd)
        {
            // Registering a second descriptor with the same handle replaces the first one.
            this[wd.hwnd] = wd;
        }

        public void Unregister(WindowDescriptor wd)
        {
            // Removes by the descriptor's current handle, and an unknown handle is ignored without
            // error.
            Remove(wd.hwnd);
        }

        public WindowDescriptor GetByHWND(IntPtr _hwnd)
        {
            if (ContainsKey(_hwnd))
            {
                return this[_hwnd];
            }
            throw new WTItemNotFoundException(String.Format("WindowDescriptor is not found for hwnd={0}", _hwnd));
        }

        public List<WindowDescriptor> GetByWindowTitle(string windowTitle)
        {
            List<WindowDescriptor> list = new List<WindowDescriptor>();
            // The title must match exactly. Every matching descriptor is returned, and an empty
            // result throws instead.
            foreach (WindowDescriptor wd in Values)
                if (wd.WindowTitle == windowTitle)
                    list.Add(wd);
            if (list.Count == 0)
            {
                throw new WTItemNotFoundException(String.Format("WindowDescriptor is not found for WindowTitle='{0}'", windowTitle));
            }
            return list;
        }

        public List<WindowDescriptor> GetByWindowClassType(Type type)
        {
            List<WindowDescriptor> list = new List<WindowDescriptor>();
            // Compares types for equality, so descriptors of a derived window class do not match.
            foreach (WindowDescriptor wd in Values)
                if (wd.WindowClassType == type)
                    list.Add(wd);
            if (list.Count == 0)
            {
                throw new WTItemNotFoundException(String.Format("WindowDescriptor is not found for WindowClassType='{0}'", type));
            }
            return list;
        }
    }
}
