// Stand-in for the WTCOMPLib COM interface WTComp_Action (an action of the drawing component: type, set, run, get).
namespace WTCOMPLib
{
    public interface WTComp_Action
    {
        void type(System.Enum actionType);
        void set(string name, object value);
        void run(object target);
        object get(string name);
    }
}
