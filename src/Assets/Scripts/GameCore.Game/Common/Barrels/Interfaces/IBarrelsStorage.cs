/*
 * Declares a counted collection of barrels with add, remove and enumeration, and a method that
 * raises a barrels-created notification.
 */
using System.Collections.Generic;

namespace ShooterEngine.GameCore.Game.Common.Barrels.Interfaces
{
    public interface IBarrelsStorage
    {
        int Count { get; }

        void Add(IBarrel barrel);
        void Remove(IBarrel barrel);

        IEnumerable<IBarrel> GetBarrels();

        void RaiseOnBarrelsCreated();
    }
}
