#pragma warning disable 1591

namespace LorbeNex.localhost {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4016")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PTServiceSoap", Namespace="http://Promt.Pits.Translator/Services/")]
    public class PTService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetPTServiceDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback DownloadXMLRuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback UploadXMLRuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteXMLRuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDirectionDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback RenameTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateDictionaryOperationCompleted;
        
        private System.Threading.SendOrPostCallback RenameDictionaryOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveDictionaryOperationCompleted;
        
        private System.Threading.SendOrPostCallback DownloadDictionaryOperationCompleted;
        
        private System.Threading.SendOrPostCallback UploadDictionaryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTemplateDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetTemplateDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback DownloadTemplateWwtOperationCompleted;
        
        private System.Threading.SendOrPostCallback UploadTemplateWwtOperationCompleted;
        
        private System.Threading.SendOrPostCallback TranslateTextOperationCompleted;
        
        private System.Threading.SendOrPostCallback TranslateTextCtxOperationCompleted;
        
        private System.Threading.SendOrPostCallback StartTranslateFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTranslateFileResultOperationCompleted;
        
        private System.Threading.SendOrPostCallback StopTranslateFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback StartInitDictAlphaListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkResultOperationCompleted;
        
        private System.Threading.SendOrPostCallback StopWorkOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDictionaryDataSetByIndexOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDictionaryDataSetByKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEntryInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback WriteEntriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteEnteiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback StartAppendDictGlossaryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEDServiceDataSetOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEdEntryInfoOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public PTService() {
            this.Url = "http://translator-server.example/Promt.Pits.Translator/Services/PTService.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event GetPTServiceDataSetCompletedEventHandler GetPTServiceDataSetCompleted;
        
        public event DownloadXMLRuleCompletedEventHandler DownloadXMLRuleCompleted;
        
        public event UploadXMLRuleCompletedEventHandler UploadXMLRuleCompleted;
        
        public event DeleteXMLRuleCompletedEventHandler DeleteXMLRuleCompleted;
        
        public event GetDirectionDataSetCompletedEventHandler GetDirectionDataSetCompleted;
        
        public event AddTemplateCompletedEventHandler AddTemplateCompleted;
        
        public event RemoveTemplateCompletedEventHandler RemoveTemplateCompleted;
        
        public event RenameTemplateCompletedEventHandler RenameTemplateCompleted;
        
        public event CreateDictionaryCompletedEventHandler CreateDictionaryCompleted;
        
        public event RenameDictionaryCompletedEventHandler RenameDictionaryCompleted;
        
        public event RemoveDictionaryCompletedEventHandler RemoveDictionaryCompleted;
        
        public event DownloadDictionaryCompletedEventHandler DownloadDictionaryCompleted;
        
        public event UploadDictionaryCompletedEventHandler UploadDictionaryCompleted;
        
        public event GetTemplateDataSetCompletedEventHandler GetTemplateDataSetCompleted;
        
        public event SetTemplateDataSetCompletedEventHandler SetTemplateDataSetCompleted;
        
        public event DownloadTemplateWwtCompletedEventHandler DownloadTemplateWwtCompleted;
        
        public event UploadTemplateWwtCompletedEventHandler UploadTemplateWwtCompleted;
        
        public event TranslateTextCompletedEventHandler TranslateTextCompleted;
        
        public event TranslateTextCtxCompletedEventHandler TranslateTextCtxCompleted;
        
        public event StartTranslateFileCompletedEventHandler StartTranslateFileCompleted;
        
        public event GetTranslateFileResultCompletedEventHandler GetTranslateFileResultCompleted;
        
        public event StopTranslateFileCompletedEventHandler StopTranslateFileCompleted;
        
        public event StartInitDictAlphaListCompletedEventHandler StartInitDictAlphaListCompleted;
        
        public event GetWorkResultCompletedEventHandler GetWorkResultCompleted;
        
        public event StopWorkCompletedEventHandler StopWorkCompleted;
        
        public event GetDictionaryDataSetByIndexCompletedEventHandler GetDictionaryDataSetByIndexCompleted;
        
        public event GetDictionaryDataSetByKeyCompletedEventHandler GetDictionaryDataSetByKeyCompleted;
        
        public event GetEntryInfoCompletedEventHandler GetEntryInfoCompleted;
        
        public event WriteEntriesCompletedEventHandler WriteEntriesCompleted;
        
        public event DeleteEnteiesCompletedEventHandler DeleteEnteiesCompleted;
        
        public event StartAppendDictGlossaryCompletedEventHandler StartAppendDictGlossaryCompleted;
        
        public event GetEDServiceDataSetCompletedEventHandler GetEDServiceDataSetCompleted;
        
        public event GetEdEntryInfoCompletedEventHandler GetEdEntryInfoCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/GetPTServiceDataSet", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PTSDataSet GetPTServiceDataSet() {
            object[] results = this.Invoke("GetPTServiceDataSet", new object[0]);
            return ((PTSDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPTServiceDataSet(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPTServiceDataSet", new object[0], callback, asyncState);
        }
        
        public PTSDataSet EndGetPTServiceDataSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PTSDataSet)(results[0]));
        }
        
        public void GetPTServiceDataSetAsync() {
            this.GetPTServiceDataSetAsync(null);
        }
        
        public void GetPTServiceDataSetAsync(object userState) {
            if ((this.GetPTServiceDataSetOperationCompleted == null)) {
                this.GetPTServiceDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPTServiceDataSetOperationCompleted);
            }
            this.InvokeAsync("GetPTServiceDataSet", new object[0], this.GetPTServiceDataSetOperationCompleted, userState);
        }
        
        private void OnGetPTServiceDataSetOperationCompleted(object arg) {
            if ((this.GetPTServiceDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPTServiceDataSetCompleted(this, new GetPTServiceDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/DownloadXMLRule", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] DownloadXMLRule(string RuleName) {
            object[] results = this.Invoke("DownloadXMLRule", new object[] {
                        RuleName});
            return ((byte[])(results[0]));
        }
        
        public System.IAsyncResult BeginDownloadXMLRule(string RuleName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DownloadXMLRule", new object[] {
                        RuleName}, callback, asyncState);
        }
        
        public byte[] EndDownloadXMLRule(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        public void DownloadXMLRuleAsync(string RuleName) {
            this.DownloadXMLRuleAsync(RuleName, null);
        }
        
        public void DownloadXMLRuleAsync(string RuleName, object userState) {
            if ((this.DownloadXMLRuleOperationCompleted == null)) {
                this.DownloadXMLRuleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDownloadXMLRuleOperationCompleted);
            }
            this.InvokeAsync("DownloadXMLRule", new object[] {
                        RuleName}, this.DownloadXMLRuleOperationCompleted, userState);
        }
        
        private void OnDownloadXMLRuleOperationCompleted(object arg) {
            if ((this.DownloadXMLRuleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DownloadXMLRuleCompleted(this, new DownloadXMLRuleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/UploadXMLRule", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UploadXMLRule(string RuleName, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data) {
            this.Invoke("UploadXMLRule", new object[] {
                        RuleName,
                        data});
        }
        
        public System.IAsyncResult BeginUploadXMLRule(string RuleName, byte[] data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UploadXMLRule", new object[] {
                        RuleName,
                        data}, callback, asyncState);
        }
        
        public void EndUploadXMLRule(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UploadXMLRuleAsync(string RuleName, byte[] data) {
            this.UploadXMLRuleAsync(RuleName, data, null);
        }
        
        public void UploadXMLRuleAsync(string RuleName, byte[] data, object userState) {
            if ((this.UploadXMLRuleOperationCompleted == null)) {
                this.UploadXMLRuleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUploadXMLRuleOperationCompleted);
            }
            this.InvokeAsync("UploadXMLRule", new object[] {
                        RuleName,
                        data}, this.UploadXMLRuleOperationCompleted, userState);
        }
        
        private void OnUploadXMLRuleOperationCompleted(object arg) {
            if ((this.UploadXMLRuleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UploadXMLRuleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/DeleteXMLRule", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteXMLRule(string RuleName) {
            this.Invoke("DeleteXMLRule", new object[] {
                        RuleName});
        }
        
        public System.IAsyncResult BeginDeleteXMLRule(string RuleName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteXMLRule", new object[] {
                        RuleName}, callback, asyncState);
        }
        
        public void EndDeleteXMLRule(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteXMLRuleAsync(string RuleName) {
            this.DeleteXMLRuleAsync(RuleName, null);
        }
        
        public void DeleteXMLRuleAsync(string RuleName, object userState) {
            if ((this.DeleteXMLRuleOperationCompleted == null)) {
                this.DeleteXMLRuleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteXMLRuleOperationCompleted);
            }
            this.InvokeAsync("DeleteXMLRule", new object[] {
                        RuleName}, this.DeleteXMLRuleOperationCompleted, userState);
        }
        
        private void OnDeleteXMLRuleOperationCompleted(object arg) {
            if ((this.DeleteXMLRuleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteXMLRuleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/GetDirectionDataSet", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DirectionDataSet GetDirectionDataSet(int DirId) {
            object[] results = this.Invoke("GetDirectionDataSet", new object[] {
                        DirId});
            return ((DirectionDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetDirectionDataSet(int DirId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDirectionDataSet", new object[] {
                        DirId}, callback, asyncState);
        }
        
        public DirectionDataSet EndGetDirectionDataSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DirectionDataSet)(results[0]));
        }
        
        public void GetDirectionDataSetAsync(int DirId) {
            this.GetDirectionDataSetAsync(DirId, null);
        }
        
        public void GetDirectionDataSetAsync(int DirId, object userState) {
            if ((this.GetDirectionDataSetOperationCompleted == null)) {
                this.GetDirectionDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDirectionDataSetOperationCompleted);
            }
            this.InvokeAsync("GetDirectionDataSet", new object[] {
                        DirId}, this.GetDirectionDataSetOperationCompleted, userState);
        }
        
        private void OnGetDirectionDataSetOperationCompleted(object arg) {
            if ((this.GetDirectionDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDirectionDataSetCompleted(this, new GetDirectionDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/AddTemplate", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DirectionDataSet AddTemplate(int DirId, string Name, string BaseTplId) {
            object[] results = this.Invoke("AddTemplate", new object[] {
                        DirId,
                        Name,
                        BaseTplId});
            return ((DirectionDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginAddTemplate(int DirId, string Name, string BaseTplId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddTemplate", new object[] {
                        DirId,
                        Name,
                        BaseTplId}, callback, asyncState);
        }
        
        public DirectionDataSet EndAddTemplate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DirectionDataSet)(results[0]));
        }
        
        public void AddTemplateAsync(int DirId, string Name, string BaseTplId) {
            this.AddTemplateAsync(DirId, Name, BaseTplId, null);
        }
        
        public void AddTemplateAsync(int DirId, string Name, string BaseTplId, object userState) {
            if ((this.AddTemplateOperationCompleted == null)) {
                this.AddTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTemplateOperationCompleted);
            }
            this.InvokeAsync("AddTemplate", new object[] {
                        DirId,
                        Name,
                        BaseTplId}, this.AddTemplateOperationCompleted, userState);
        }
        
        private void OnAddTemplateOperationCompleted(object arg) {
            if ((this.AddTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTemplateCompleted(this, new AddTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/RemoveTemplate", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DirectionDataSet RemoveTemplate(int DirId, string TplId) {
            object[] results = this.Invoke("RemoveTemplate", new object[] {
                        DirId,
                        TplId});
            return ((DirectionDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginRemoveTemplate(int DirId, string TplId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveTemplate", new object[] {
                        DirId,
                        TplId}, callback, asyncState);
        }
        
        public DirectionDataSet EndRemoveTemplate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DirectionDataSet)(results[0]));
        }
        
        public void RemoveTemplateAsync(int DirId, string TplId) {
            this.RemoveTemplateAsync(DirId, TplId, null);
        }
        
        public void RemoveTemplateAsync(int DirId, string TplId, object userState) {
            if ((this.RemoveTemplateOperationCompleted == null)) {
                this.RemoveTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveTemplateOperationCompleted);
            }
            this.InvokeAsync("RemoveTemplate", new object[] {
                        DirId,
                        TplId}, this.RemoveTemplateOperationCompleted, userState);
        }
        
        private void OnRemoveTemplateOperationCompleted(object arg) {
            if ((this.RemoveTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveTemplateCompleted(this, new RemoveTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/RenameTemplate", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DirectionDataSet RenameTemplate(int DirId, string TplId, string NewName) {
            object[] results = this.Invoke("RenameTemplate", new object[] {
                        DirId,
                        TplId,
                        NewName});
            return ((DirectionDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginRenameTemplate(int DirId, string TplId, string NewName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RenameTemplate", new object[] {
                        DirId,
                        TplId,
                        NewName}, callback, asyncState);
        }
        
        public DirectionDataSet EndRenameTemplate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DirectionDataSet)(results[0]));
        }
        
        public void RenameTemplateAsync(int DirId, string TplId, string NewName) {
            this.RenameTemplateAsync(DirId, TplId, NewName, null);
        }
        
        public void RenameTemplateAsync(int DirId, string TplId, string NewName, object userState) {
            if ((this.RenameTemplateOperationCompleted == null)) {
                this.RenameTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRenameTemplateOperationCompleted);
            }
            this.InvokeAsync("RenameTemplate", new object[] {
                        DirId,
                        TplId,
                        NewName}, this.RenameTemplateOperationCompleted, userState);
        }
        
        private void OnRenameTemplateOperationCompleted(object arg) {
            if ((this.RenameTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RenameTemplateCompleted(this, new RenameTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/CreateDictionary", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DirectionDataSet CreateDictionary(int DirId, string Name) {
            object[] results = this.Invoke("CreateDictionary", new object[] {
                        DirId,
                        Name});
            return ((DirectionDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateDictionary(int DirId, string Name, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateDictionary", new object[] {
                        DirId,
                        Name}, callback, asyncState);
        }
        
        public DirectionDataSet EndCreateDictionary(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DirectionDataSet)(results[0]));
        }
        
        public void CreateDictionaryAsync(int DirId, string Name) {
            this.CreateDictionaryAsync(DirId, Name, null);
        }
        
        public void CreateDictionaryAsync(int DirId, string Name, object userState) {
            if ((this.CreateDictionaryOperationCompleted == null)) {
                this.CreateDictionaryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateDictionaryOperationCompleted);
            }
            this.InvokeAsync("CreateDictionary", new object[] {
                        DirId,
                        Name}, this.CreateDictionaryOperationCompleted, userState);
        }
        
        private void OnCreateDictionaryOperationCompleted(object arg) {
            if ((this.CreateDictionaryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateDictionaryCompleted(this, new CreateDictionaryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/RenameDictionary", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DirectionDataSet RenameDictionary(int DirId, string DictId, string NewName) {
            object[] results = this.Invoke("RenameDictionary", new object[] {
                        DirId,
                        DictId,
                        NewName});
            return ((DirectionDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginRenameDictionary(int DirId, string DictId, string NewName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RenameDictionary", new object[] {
                        DirId,
                        DictId,
                        NewName}, callback, asyncState);
        }
        
        public DirectionDataSet EndRenameDictionary(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DirectionDataSet)(results[0]));
        }
        
        public void RenameDictionaryAsync(int DirId, string DictId, string NewName) {
            this.RenameDictionaryAsync(DirId, DictId, NewName, null);
        }
        
        public void RenameDictionaryAsync(int DirId, string DictId, string NewName, object userState) {
            if ((this.RenameDictionaryOperationCompleted == null)) {
                this.RenameDictionaryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRenameDictionaryOperationCompleted);
            }
            this.InvokeAsync("RenameDictionary", new object[] {
                        DirId,
                        DictId,
                        NewName}, this.RenameDictionaryOperationCompleted, userState);
        }
        
        private void OnRenameDictionaryOperationCompleted(object arg) {
            if ((this.RenameDictionaryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RenameDictionaryCompleted(this, new RenameDictionaryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/RemoveDictionary", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DirectionDataSet RemoveDictionary(int DirId, string DictId) {
            object[] results = this.Invoke("RemoveDictionary", new object[] {
                        DirId,
                        DictId});
            return ((DirectionDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginRemoveDictionary(int DirId, string DictId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveDictionary", new object[] {
                        DirId,
                        DictId}, callback, asyncState);
        }
        
        public DirectionDataSet EndRemoveDictionary(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DirectionDataSet)(results[0]));
        }
        
        public void RemoveDictionaryAsync(int DirId, string DictId) {
            this.RemoveDictionaryAsync(DirId, DictId, null);
        }
        
        public void RemoveDictionaryAsync(int DirId, string DictId, object userState) {
            if ((this.RemoveDictionaryOperationCompleted == null)) {
                this.RemoveDictionaryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveDictionaryOperationCompleted);
            }
            this.InvokeAsync("RemoveDictionary", new object[] {
                        DirId,
                        DictId}, this.RemoveDictionaryOperationCompleted, userState);
        }
        
        private void OnRemoveDictionaryOperationCompleted(object arg) {
            if ((this.RemoveDictionaryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveDictionaryCompleted(this, new RemoveDictionaryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/DownloadDictionary", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] DownloadDictionary(int DirId, string DictId) {
            object[] results = this.Invoke("DownloadDictionary", new object[] {
                        DirId,
                        DictId});
            return ((byte[])(results[0]));
        }
        
        public System.IAsyncResult BeginDownloadDictionary(int DirId, string DictId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DownloadDictionary", new object[] {
                        DirId,
                        DictId}, callback, asyncState);
        }
        
        public byte[] EndDownloadDictionary(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        public void DownloadDictionaryAsync(int DirId, string DictId) {
            this.DownloadDictionaryAsync(DirId, DictId, null);
        }
        
        public void DownloadDictionaryAsync(int DirId, string DictId, object userState) {
            if ((this.DownloadDictionaryOperationCompleted == null)) {
                this.DownloadDictionaryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDownloadDictionaryOperationCompleted);
            }
            this.InvokeAsync("DownloadDictionary", new object[] {
                        DirId,
                        DictId}, this.DownloadDictionaryOperationCompleted, userState);
        }
        
        private void OnDownloadDictionaryOperationCompleted(object arg) {
            if ((this.DownloadDictionaryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DownloadDictionaryCompleted(this, new DownloadDictionaryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/UploadDictionary", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DirectionDataSet UploadDictionary(int DirId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data) {
            object[] results = this.Invoke("UploadDictionary", new object[] {
                        DirId,
                        data});
            return ((DirectionDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginUploadDictionary(int DirId, byte[] data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UploadDictionary", new object[] {
                        DirId,
                        data}, callback, asyncState);
        }
        
        public DirectionDataSet EndUploadDictionary(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DirectionDataSet)(results[0]));
        }
        
        public void UploadDictionaryAsync(int DirId, byte[] data) {
            this.UploadDictionaryAsync(DirId, data, null);
        }
        
        public void UploadDictionaryAsync(int DirId, byte[] data, object userState) {
            if ((this.UploadDictionaryOperationCompleted == null)) {
                this.UploadDictionaryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUploadDictionaryOperationCompleted);
            }
            this.InvokeAsync("UploadDictionary", new object[] {
                        DirId,
                        data}, this.UploadDictionaryOperationCompleted, userState);
        }
        
        private void OnUploadDictionaryOperationCompleted(object arg) {
            if ((this.UploadDictionaryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UploadDictionaryCompleted(this, new UploadDictionaryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/GetTemplateDataSet", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TemplateDataSet GetTemplateDataSet(int DirId, string TplId) {
            object[] results = this.Invoke("GetTemplateDataSet", new object[] {
                        DirId,
                        TplId});
            return ((TemplateDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetTemplateDataSet(int DirId, string TplId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTemplateDataSet", new object[] {
                        DirId,
                        TplId}, callback, asyncState);
        }
        
        public TemplateDataSet EndGetTemplateDataSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TemplateDataSet)(results[0]));
        }
        
        public void GetTemplateDataSetAsync(int DirId, string TplId) {
            this.GetTemplateDataSetAsync(DirId, TplId, null);
        }
        
        public void GetTemplateDataSetAsync(int DirId, string TplId, object userState) {
            if ((this.GetTemplateDataSetOperationCompleted == null)) {
                this.GetTemplateDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTemplateDataSetOperationCompleted);
            }
            this.InvokeAsync("GetTemplateDataSet", new object[] {
                        DirId,
                        TplId}, this.GetTemplateDataSetOperationCompleted, userState);
        }
        
        private void OnGetTemplateDataSetOperationCompleted(object arg) {
            if ((this.GetTemplateDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTemplateDataSetCompleted(this, new GetTemplateDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/SetTemplateDataSet", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetTemplateDataSet(int DirId, string TplId, TemplateDataSet data) {
            this.Invoke("SetTemplateDataSet", new object[] {
                        DirId,
                        TplId,
                        data});
        }
        
        public System.IAsyncResult BeginSetTemplateDataSet(int DirId, string TplId, TemplateDataSet data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetTemplateDataSet", new object[] {
                        DirId,
                        TplId,
                        data}, callback, asyncState);
        }
        
        public void EndSetTemplateDataSet(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SetTemplateDataSetAsync(int DirId, string TplId, TemplateDataSet data) {
            this.SetTemplateDataSetAsync(DirId, TplId, data, null);
        }
        
        public void SetTemplateDataSetAsync(int DirId, string TplId, TemplateDataSet data, object userState) {
            if ((this.SetTemplateDataSetOperationCompleted == null)) {
                this.SetTemplateDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetTemplateDataSetOperationCompleted);
            }
            this.InvokeAsync("SetTemplateDataSet", new object[] {
                        DirId,
                        TplId,
                        data}, this.SetTemplateDataSetOperationCompleted, userState);
        }
        
        private void OnSetTemplateDataSetOperationCompleted(object arg) {
            if ((this.SetTemplateDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetTemplateDataSetCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/DownloadTemplateWwt", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] DownloadTemplateWwt(int DirId, string TplId) {
            object[] results = this.Invoke("DownloadTemplateWwt", new object[] {
                        DirId,
                        TplId});
            return ((byte[])(results[0]));
        }
        
        public System.IAsyncResult BeginDownloadTemplateWwt(int DirId, string TplId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DownloadTemplateWwt", new object[] {
                        DirId,
                        TplId}, callback, asyncState);
        }
        
        public byte[] EndDownloadTemplateWwt(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        public void DownloadTemplateWwtAsync(int DirId, string TplId) {
            this.DownloadTemplateWwtAsync(DirId, TplId, null);
        }
        
        public void DownloadTemplateWwtAsync(int DirId, string TplId, object userState) {
            if ((this.DownloadTemplateWwtOperationCompleted == null)) {
                this.DownloadTemplateWwtOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDownloadTemplateWwtOperationCompleted);
            }
            this.InvokeAsync("DownloadTemplateWwt", new object[] {
                        DirId,
                        TplId}, this.DownloadTemplateWwtOperationCompleted, userState);
        }
        
        private void OnDownloadTemplateWwtOperationCompleted(object arg) {
            if ((this.DownloadTemplateWwtCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DownloadTemplateWwtCompleted(this, new DownloadTemplateWwtCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/UploadTemplateWwt", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TemplateDataSet UploadTemplateWwt(int DirId, string TplId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data, int Format) {
            object[] results = this.Invoke("UploadTemplateWwt", new object[] {
                        DirId,
                        TplId,
                        data,
                        Format});
            return ((TemplateDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginUploadTemplateWwt(int DirId, string TplId, byte[] data, int Format, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UploadTemplateWwt", new object[] {
                        DirId,
                        TplId,
                        data,
                        Format}, callback, asyncState);
        }
        
        public TemplateDataSet EndUploadTemplateWwt(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TemplateDataSet)(results[0]));
        }
        
        public void UploadTemplateWwtAsync(int DirId, string TplId, byte[] data, int Format) {
            this.UploadTemplateWwtAsync(DirId, TplId, data, Format, null);
        }
        
        public void UploadTemplateWwtAsync(int DirId, string TplId, byte[] data, int Format, object userState) {
            if ((this.UploadTemplateWwtOperationCompleted == null)) {
                this.UploadTemplateWwtOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUploadTemplateWwtOperationCompleted);
            }
            this.InvokeAsync("UploadTemplateWwt", new object[] {
                        DirId,
                        TplId,
                        data,
                        Format}, this.UploadTemplateWwtOperationCompleted, userState);
        }
        
        private void OnUploadTemplateWwtOperationCompleted(object arg) {
            if ((this.UploadTemplateWwtCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UploadTemplateWwtCompleted(this, new UploadTemplateWwtCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/TranslateText", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TranslateText(int DirId, string TplId, string Text) {
            object[] results = this.Invoke("TranslateText", new object[] {
                        DirId,
                        TplId,
                        Text});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginTranslateText(int DirId, string TplId, string Text, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TranslateText", new object[] {
                        DirId,
                        TplId,
                        Text}, callback, asyncState);
        }
        
        public string EndTranslateText(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void TranslateTextAsync(int DirId, string TplId, string Text) {
            this.TranslateTextAsync(DirId, TplId, Text, null);
        }
        
        public void TranslateTextAsync(int DirId, string TplId, string Text, object userState) {
            if ((this.TranslateTextOperationCompleted == null)) {
                this.TranslateTextOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTranslateTextOperationCompleted);
            }
            this.InvokeAsync("TranslateText", new object[] {
                        DirId,
                        TplId,
                        Text}, this.TranslateTextOperationCompleted, userState);
        }
        
        private void OnTranslateTextOperationCompleted(object arg) {
            if ((this.TranslateTextCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TranslateTextCompleted(this, new TranslateTextCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/TranslateTextCtx", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TranslateTextCtx(int DirId, string TplId, string Text, TemplateDataSet Context) {
            object[] results = this.Invoke("TranslateTextCtx", new object[] {
                        DirId,
                        TplId,
                        Text,
                        Context});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginTranslateTextCtx(int DirId, string TplId, string Text, TemplateDataSet Context, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TranslateTextCtx", new object[] {
                        DirId,
                        TplId,
                        Text,
                        Context}, callback, asyncState);
        }
        
        public string EndTranslateTextCtx(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void TranslateTextCtxAsync(int DirId, string TplId, string Text, TemplateDataSet Context) {
            this.TranslateTextCtxAsync(DirId, TplId, Text, Context, null);
        }
        
        public void TranslateTextCtxAsync(int DirId, string TplId, string Text, TemplateDataSet Context, object userState) {
            if ((this.TranslateTextCtxOperationCompleted == null)) {
                this.TranslateTextCtxOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTranslateTextCtxOperationCompleted);
            }
            this.InvokeAsync("TranslateTextCtx", new object[] {
                        DirId,
                        TplId,
                        Text,
                        Context}, this.TranslateTextCtxOperationCompleted, userState);
        }
        
        private void OnTranslateTextCtxOperationCompleted(object arg) {
            if ((this.TranslateTextCtxCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TranslateTextCtxCompleted(this, new TranslateTextCtxCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/StartTranslateFile", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TranslateFileResult StartTranslateFile(int DirId, string TplId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data, string FileType, TemplateDataSet Context, string XMLRule) {
            object[] results = this.Invoke("StartTranslateFile", new object[] {
                        DirId,
                        TplId,
                        data,
                        FileType,
                        Context,
                        XMLRule});
            return ((TranslateFileResult)(results[0]));
        }
        
        public System.IAsyncResult BeginStartTranslateFile(int DirId, string TplId, byte[] data, string FileType, TemplateDataSet Context, string XMLRule, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StartTranslateFile", new object[] {
                        DirId,
                        TplId,
                        data,
                        FileType,
                        Context,
                        XMLRule}, callback, asyncState);
        }
        
        public TranslateFileResult EndStartTranslateFile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TranslateFileResult)(results[0]));
        }
        
        public void StartTranslateFileAsync(int DirId, string TplId, byte[] data, string FileType, TemplateDataSet Context, string XMLRule) {
            this.StartTranslateFileAsync(DirId, TplId, data, FileType, Context, XMLRule, null);
        }
        
        public void StartTranslateFileAsync(int DirId, string TplId, byte[] data, string FileType, TemplateDataSet Context, string XMLRule, object userState) {
            if ((this.StartTranslateFileOperationCompleted == null)) {
                this.StartTranslateFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStartTranslateFileOperationCompleted);
            }
            this.InvokeAsync("StartTranslateFile", new object[] {
                        DirId,
                        TplId,
                        data,
                        FileType,
                        Context,
                        XMLRule}, this.StartTranslateFileOperationCompleted, userState);
        }
        
        private void OnStartTranslateFileOperationCompleted(object arg) {
            if ((this.StartTranslateFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.StartTranslateFileCompleted(this, new StartTranslateFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/GetTranslateFileResult", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TranslateFileResult GetTranslateFileResult(long WorkId) {
            object[] results = this.Invoke("GetTranslateFileResult", new object[] {
                        WorkId});
            return ((TranslateFileResult)(results[0]));
        }
        
        public System.IAsyncResult BeginGetTranslateFileResult(long WorkId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTranslateFileResult", new object[] {
                        WorkId}, callback, asyncState);
        }
        
        public TranslateFileResult EndGetTranslateFileResult(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TranslateFileResult)(results[0]));
        }
        
        public void GetTranslateFileResultAsync(long WorkId) {
            this.GetTranslateFileResultAsync(WorkId, null);
        }
        
        public void GetTranslateFileResultAsync(long WorkId, object userState) {
            if ((this.GetTranslateFileResultOperationCompleted == null)) {
                this.GetTranslateFileResultOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTranslateFileResultOperationCompleted);
            }
            this.InvokeAsync("GetTranslateFileResult", new object[] {
                        WorkId}, this.GetTranslateFileResultOperationCompleted, userState);
        }
        
        private void OnGetTranslateFileResultOperationCompleted(object arg) {
            if ((this.GetTranslateFileResultCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTranslateFileResultCompleted(this, new GetTranslateFileResultCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/StopTranslateFile", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void StopTranslateFile(long WorkId) {
            this.Invoke("StopTranslateFile", new object[] {
                        WorkId});
        }
        
        public System.IAsyncResult BeginStopTranslateFile(long WorkId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StopTranslateFile", new object[] {
                        WorkId}, callback, asyncState);
        }
        
        public void EndStopTranslateFile(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void StopTranslateFileAsync(long WorkId) {
            this.StopTranslateFileAsync(WorkId, null);
        }
        
        public void StopTranslateFileAsync(long WorkId, object userState) {
            if ((this.StopTranslateFileOperationCompleted == null)) {
                this.StopTranslateFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStopTranslateFileOperationCompleted);
            }
            this.InvokeAsync("StopTranslateFile", new object[] {
                        WorkId}, this.StopTranslateFileOperationCompleted, userState);
        }
        
        private void OnStopTranslateFileOperationCompleted(object arg) {
            if ((this.StopTranslateFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.StopTranslateFileCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/StartInitDictAlphaList", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkResult StartInitDictAlphaList(int DirId, string DictId) {
            object[] results = this.Invoke("StartInitDictAlphaList", new object[] {
                        DirId,
                        DictId});
            return ((WorkResult)(results[0]));
        }
        
        public System.IAsyncResult BeginStartInitDictAlphaList(int DirId, string DictId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StartInitDictAlphaList", new object[] {
                        DirId,
                        DictId}, callback, asyncState);
        }
        
        public WorkResult EndStartInitDictAlphaList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkResult)(results[0]));
        }
        
        public void StartInitDictAlphaListAsync(int DirId, string DictId) {
            this.StartInitDictAlphaListAsync(DirId, DictId, null);
        }
        
        public void StartInitDictAlphaListAsync(int DirId, string DictId, object userState) {
            if ((this.StartInitDictAlphaListOperationCompleted == null)) {
                this.StartInitDictAlphaListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStartInitDictAlphaListOperationCompleted);
            }
            this.InvokeAsync("StartInitDictAlphaList", new object[] {
                        DirId,
                        DictId}, this.StartInitDictAlphaListOperationCompleted, userState);
        }
        
        private void OnStartInitDictAlphaListOperationCompleted(object arg) {
            if ((this.StartInitDictAlphaListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.StartInitDictAlphaListCompleted(this, new StartInitDictAlphaListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/GetWorkResult", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkResult GetWorkResult(long WorkId) {
            object[] results = this.Invoke("GetWorkResult", new object[] {
                        WorkId});
            return ((WorkResult)(results[0]));
        }
        
        public System.IAsyncResult BeginGetWorkResult(long WorkId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWorkResult", new object[] {
                        WorkId}, callback, asyncState);
        }
        
        public WorkResult EndGetWorkResult(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkResult)(results[0]));
        }
        
        public void GetWorkResultAsync(long WorkId) {
            this.GetWorkResultAsync(WorkId, null);
        }
        
        public void GetWorkResultAsync(long WorkId, object userState) {
            if ((this.GetWorkResultOperationCompleted == null)) {
                this.GetWorkResultOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWorkResultOperationCompleted);
            }
            this.InvokeAsync("GetWorkResult", new object[] {
                        WorkId}, this.GetWorkResultOperationCompleted, userState);
        }
        
        private void OnGetWorkResultOperationCompleted(object arg) {
            if ((this.GetWorkResultCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetWorkResultCompleted(this, new GetWorkResultCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/StopWork", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void StopWork(long WorkId) {
            this.Invoke("StopWork", new object[] {
                        WorkId});
        }
        
        public System.IAsyncResult BeginStopWork(long WorkId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StopWork", new object[] {
                        WorkId}, callback, asyncState);
        }
        
        public void EndStopWork(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void StopWorkAsync(long WorkId) {
            this.StopWorkAsync(WorkId, null);
        }
        
        public void StopWorkAsync(long WorkId, object userState) {
            if ((this.StopWorkOperationCompleted == null)) {
                this.StopWorkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStopWorkOperationCompleted);
            }
            this.InvokeAsync("StopWork", new object[] {
                        WorkId}, this.StopWorkOperationCompleted, userState);
        }
        
        private void OnStopWorkOperationCompleted(object arg) {
            if ((this.StopWorkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.StopWorkCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/GetDictionaryDataSetByIndex", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DictionaryDataSet GetDictionaryDataSetByIndex(int DirId, string DictId, int StartIndex, short Count) {
            object[] results = this.Invoke("GetDictionaryDataSetByIndex", new object[] {
                        DirId,
                        DictId,
                        StartIndex,
                        Count});
            return ((DictionaryDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetDictionaryDataSetByIndex(int DirId, string DictId, int StartIndex, short Count, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDictionaryDataSetByIndex", new object[] {
                        DirId,
                        DictId,
                        StartIndex,
                        Count}, callback, asyncState);
        }
        
        public DictionaryDataSet EndGetDictionaryDataSetByIndex(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DictionaryDataSet)(results[0]));
        }
        
        public void GetDictionaryDataSetByIndexAsync(int DirId, string DictId, int StartIndex, short Count) {
            this.GetDictionaryDataSetByIndexAsync(DirId, DictId, StartIndex, Count, null);
        }
        
        public void GetDictionaryDataSetByIndexAsync(int DirId, string DictId, int StartIndex, short Count, object userState) {
            if ((this.GetDictionaryDataSetByIndexOperationCompleted == null)) {
                this.GetDictionaryDataSetByIndexOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDictionaryDataSetByIndexOperationCompleted);
            }
            this.InvokeAsync("GetDictionaryDataSetByIndex", new object[] {
                        DirId,
                        DictId,
                        StartIndex,
                        Count}, this.GetDictionaryDataSetByIndexOperationCompleted, userState);
        }
        
        private void OnGetDictionaryDataSetByIndexOperationCompleted(object arg) {
            if ((this.GetDictionaryDataSetByIndexCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDictionaryDataSetByIndexCompleted(this, new GetDictionaryDataSetByIndexCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/GetDictionaryDataSetByKey", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DictionaryDataSet GetDictionaryDataSetByKey(int DirId, string DictId, string Key, short Count) {
            object[] results = this.Invoke("GetDictionaryDataSetByKey", new object[] {
                        DirId,
                        DictId,
                        Key,
                        Count});
            return ((DictionaryDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetDictionaryDataSetByKey(int DirId, string DictId, string Key, short Count, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDictionaryDataSetByKey", new object[] {
                        DirId,
                        DictId,
                        Key,
                        Count}, callback, asyncState);
        }
        
        public DictionaryDataSet EndGetDictionaryDataSetByKey(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DictionaryDataSet)(results[0]));
        }
        
        public void GetDictionaryDataSetByKeyAsync(int DirId, string DictId, string Key, short Count) {
            this.GetDictionaryDataSetByKeyAsync(DirId, DictId, Key, Count, null);
        }
        
        public void GetDictionaryDataSetByKeyAsync(int DirId, string DictId, string Key, short Count, object userState) {
            if ((this.GetDictionaryDataSetByKeyOperationCompleted == null)) {
                this.GetDictionaryDataSetByKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDictionaryDataSetByKeyOperationCompleted);
            }
            this.InvokeAsync("GetDictionaryDataSetByKey", new object[] {
                        DirId,
                        DictId,
                        Key,
                        Count}, this.GetDictionaryDataSetByKeyOperationCompleted, userState);
        }
        
        private void OnGetDictionaryDataSetByKeyOperationCompleted(object arg) {
            if ((this.GetDictionaryDataSetByKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDictionaryDataSetByKeyCompleted(this, new GetDictionaryDataSetByKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/GetEntryInfo", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetEntryInfo(int DirId, string DictId, string Base, int PartOfSpeach) {
            object[] results = this.Invoke("GetEntryInfo", new object[] {
                        DirId,
                        DictId,
                        Base,
                        PartOfSpeach});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetEntryInfo(int DirId, string DictId, string Base, int PartOfSpeach, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEntryInfo", new object[] {
                        DirId,
                        DictId,
                        Base,
                        PartOfSpeach}, callback, asyncState);
        }
        
        public string EndGetEntryInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetEntryInfoAsync(int DirId, string DictId, string Base, int PartOfSpeach) {
            this.GetEntryInfoAsync(DirId, DictId, Base, PartOfSpeach, null);
        }
        
        public void GetEntryInfoAsync(int DirId, string DictId, string Base, int PartOfSpeach, object userState) {
            if ((this.GetEntryInfoOperationCompleted == null)) {
                this.GetEntryInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEntryInfoOperationCompleted);
            }
            this.InvokeAsync("GetEntryInfo", new object[] {
                        DirId,
                        DictId,
                        Base,
                        PartOfSpeach}, this.GetEntryInfoOperationCompleted, userState);
        }
        
        private void OnGetEntryInfoOperationCompleted(object arg) {
            if ((this.GetEntryInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEntryInfoCompleted(this, new GetEntryInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/WriteEntries", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DictionaryDataSet WriteEntries(int DirId, string DictId, DictionaryDataSet data, short PageSize) {
            object[] results = this.Invoke("WriteEntries", new object[] {
                        DirId,
                        DictId,
                        data,
                        PageSize});
            return ((DictionaryDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginWriteEntries(int DirId, string DictId, DictionaryDataSet data, short PageSize, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("WriteEntries", new object[] {
                        DirId,
                        DictId,
                        data,
                        PageSize}, callback, asyncState);
        }
        
        public DictionaryDataSet EndWriteEntries(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DictionaryDataSet)(results[0]));
        }
        
        public void WriteEntriesAsync(int DirId, string DictId, DictionaryDataSet data, short PageSize) {
            this.WriteEntriesAsync(DirId, DictId, data, PageSize, null);
        }
        
        public void WriteEntriesAsync(int DirId, string DictId, DictionaryDataSet data, short PageSize, object userState) {
            if ((this.WriteEntriesOperationCompleted == null)) {
                this.WriteEntriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnWriteEntriesOperationCompleted);
            }
            this.InvokeAsync("WriteEntries", new object[] {
                        DirId,
                        DictId,
                        data,
                        PageSize}, this.WriteEntriesOperationCompleted, userState);
        }
        
        private void OnWriteEntriesOperationCompleted(object arg) {
            if ((this.WriteEntriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.WriteEntriesCompleted(this, new WriteEntriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/DeleteEnteies", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DictionaryDataSet DeleteEnteies(int DirId, string DictId, DictionaryDataSet Entries, short PageSize) {
            object[] results = this.Invoke("DeleteEnteies", new object[] {
                        DirId,
                        DictId,
                        Entries,
                        PageSize});
            return ((DictionaryDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginDeleteEnteies(int DirId, string DictId, DictionaryDataSet Entries, short PageSize, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteEnteies", new object[] {
                        DirId,
                        DictId,
                        Entries,
                        PageSize}, callback, asyncState);
        }
        
        public DictionaryDataSet EndDeleteEnteies(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DictionaryDataSet)(results[0]));
        }
        
        public void DeleteEnteiesAsync(int DirId, string DictId, DictionaryDataSet Entries, short PageSize) {
            this.DeleteEnteiesAsync(DirId, DictId, Entries, PageSize, null);
        }
        
        public void DeleteEnteiesAsync(int DirId, string DictId, DictionaryDataSet Entries, short PageSize, object userState) {
            if ((this.DeleteEnteiesOperationCompleted == null)) {
                this.DeleteEnteiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteEnteiesOperationCompleted);
            }
            this.InvokeAsync("DeleteEnteies", new object[] {
                        DirId,
                        DictId,
                        Entries,
                        PageSize}, this.DeleteEnteiesOperationCompleted, userState);
        }
        
        private void OnDeleteEnteiesOperationCompleted(object arg) {
            if ((this.DeleteEnteiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteEnteiesCompleted(this, new DeleteEnteiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/StartAppendDictGlossary", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkResult StartAppendDictGlossary(int DirId, string DictId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data) {
            object[] results = this.Invoke("StartAppendDictGlossary", new object[] {
                        DirId,
                        DictId,
                        data});
            return ((WorkResult)(results[0]));
        }
        
        public System.IAsyncResult BeginStartAppendDictGlossary(int DirId, string DictId, byte[] data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StartAppendDictGlossary", new object[] {
                        DirId,
                        DictId,
                        data}, callback, asyncState);
        }
        
        public WorkResult EndStartAppendDictGlossary(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkResult)(results[0]));
        }
        
        public void StartAppendDictGlossaryAsync(int DirId, string DictId, byte[] data) {
            this.StartAppendDictGlossaryAsync(DirId, DictId, data, null);
        }
        
        public void StartAppendDictGlossaryAsync(int DirId, string DictId, byte[] data, object userState) {
            if ((this.StartAppendDictGlossaryOperationCompleted == null)) {
                this.StartAppendDictGlossaryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStartAppendDictGlossaryOperationCompleted);
            }
            this.InvokeAsync("StartAppendDictGlossary", new object[] {
                        DirId,
                        DictId,
                        data}, this.StartAppendDictGlossaryOperationCompleted, userState);
        }
        
        private void OnStartAppendDictGlossaryOperationCompleted(object arg) {
            if ((this.StartAppendDictGlossaryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.StartAppendDictGlossaryCompleted(this, new StartAppendDictGlossaryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/GetEDServiceDataSet", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PTSDataSet GetEDServiceDataSet() {
            object[] results = this.Invoke("GetEDServiceDataSet", new object[0]);
            return ((PTSDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetEDServiceDataSet(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEDServiceDataSet", new object[0], callback, asyncState);
        }
        
        public PTSDataSet EndGetEDServiceDataSet(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PTSDataSet)(results[0]));
        }
        
        public void GetEDServiceDataSetAsync() {
            this.GetEDServiceDataSetAsync(null);
        }
        
        public void GetEDServiceDataSetAsync(object userState) {
            if ((this.GetEDServiceDataSetOperationCompleted == null)) {
                this.GetEDServiceDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEDServiceDataSetOperationCompleted);
            }
            this.InvokeAsync("GetEDServiceDataSet", new object[0], this.GetEDServiceDataSetOperationCompleted, userState);
        }
        
        private void OnGetEDServiceDataSetOperationCompleted(object arg) {
            if ((this.GetEDServiceDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEDServiceDataSetCompleted(this, new GetEDServiceDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Promt.Pits.Translator/Services/GetEdEntryInfo", RequestNamespace="http://Promt.Pits.Translator/Services/", ResponseNamespace="http://Promt.Pits.Translator/Services/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetEdEntryInfo(int DirId, string Word, bool ShowComments) {
            object[] results = this.Invoke("GetEdEntryInfo", new object[] {
                        DirId,
                        Word,
                        ShowComments});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetEdEntryInfo(int DirId, string Word, bool ShowComments, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEdEntryInfo", new object[] {
                        DirId,
                        Word,
                        ShowComments}, callback, asyncState);
        }
        
        public string EndGetEdEntryInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetEdEntryInfoAsync(int DirId, string Word, bool ShowComments) {
            this.GetEdEntryInfoAsync(DirId, Word, ShowComments, null);
        }
        
        public void GetEdEntryInfoAsync(int DirId, string Word, bool ShowComments, object userState) {
            if ((this.GetEdEntryInfoOperationCompleted == null)) {
                this.GetEdEntryInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEdEntryInfoOperationCompleted);
            }
            this.InvokeAsync("GetEdEntryInfo", new object[] {
                        DirId,
                        Word,
                        ShowComments}, this.GetEdEntryInfoOperationCompleted, userState);
        }
        
        private void OnGetEdEntryInfoOperationCompleted(object arg) {
            if ((this.GetEdEntryInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEdEntryInfoCompleted(this, new GetEdEntryInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }

}

#pragma warning restore 1591
