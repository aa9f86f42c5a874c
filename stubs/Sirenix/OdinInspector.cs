// Stand-in for Odin Inspector's attributes (Sirenix.OdinInspector): the game only imports the namespace, so one
// editor-only attribute stands here; it changes nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class ShowInInspectorAttribute : Attribute { }
}
