/*
 * View side of a binding, which receives its binder through BinderInitialize.
 */
namespace Engine.LBV.Interfaces
{
    public interface IView<TLogicUnit> where TLogicUnit : struct
    {
        void BinderInitialize(IBinder<TLogicUnit> binder);
    }
}
