/*
 * Marks enum fields as logic units. The optional payload type argument is not stored.
 */
using System;

namespace Engine.LBV.Components
{
    [AttributeUsage(AttributeTargets.Field)]
    public class LogicUnitAttribute : Attribute
    {
        public LogicUnitAttribute(Type valueType = null)
        {
        }
    }
}
