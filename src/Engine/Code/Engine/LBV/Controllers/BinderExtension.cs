/*
 * Binds a logic to a view by building a BinderCreator, which hands each side its binder. The
 * creator object itself is then discarded.
 */
using Engine.LBV.Interfaces;

namespace Engine.LBV.Controllers
{
    public static class BinderExtension
    {
        public static void Bind<TLogicUnit>(this ILogic<TLogicUnit> logic, IView<TLogicUnit> view) where TLogicUnit : struct
        {
            var binderCreator = new BinderCreator<TLogicUnit>(logic, view);     
        }
    }
}
