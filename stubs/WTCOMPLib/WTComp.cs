// Stand-in for the WTCOMPLib COM drawing component (interface WTComp, coclass WTCompClass): the object that
// holds one drawing BLOB. The component is a renderer and is not rebuilt: this object keeps the BLOB it is given.
namespace WTCOMPLib
{
    public interface WTComp
    {
        object value { get; set; }
        void putBLOB(object blob);
        bool isDrawing();
    }
}
