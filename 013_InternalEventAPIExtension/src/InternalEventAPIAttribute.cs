/*
 * Marks a plugin class with the InternalEventType it serves; one class may carry several, and
 * GetCorrectPlugin matches ExtensionType against the requested type.
 */
using System;

namespace InternalEventAPIExtension {
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class InternalEventAPIAttribute: Attribute {
        private InternalEventType _extensionType;
        public InternalEventAPIAttribute(InternalEventType extensionType) {
            _extensionType = extensionType;
        }
        public InternalEventType ExtensionType {
            get { return _extensionType; }
        }
    }
}
