using System;

namespace InternalEventAPIExtension {
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class InternalEventAPIAttribute: Attribute {
        private InternalEventType _evneTraType;
        public InternalEventAPIAttribute(InternalEventType extensionType) {
            _evneTraType = extensionType;
        }
        public InternalEventType ExtensionType {
            get { return _evneTraType; }
        }
    }
}
