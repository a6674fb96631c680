/*
 * Exposes two binders for one logic unit type, one for the view side and one for the logic side.
 */
namespace Engine.LBV.Interfaces
{
    public interface IBinderCreator<TLogicUnit> where TLogicUnit : struct
    {
        IBinder<TLogicUnit> ViewBinder { get; }
        IBinder<TLogicUnit> LogicBinder { get; }
    }
}
