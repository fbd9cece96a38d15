using System;
using Agilent.B1500.Analysis.Methods;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Transport.ServiceInterface;
using SPF = Agilent.B1500.Instrumentation.Models.Spa.Functions;

namespace Agilent.B1500.Test.Methods.PrimitiveTest
{
    public abstract class PrimitiveTestSetup
    {
        protected PrimitiveTestSetup(PrimitiveTestSetupProfile profile) { }
        protected virtual SPF.IMeasurementFunction BoundFunction { get { return null; } }
        public virtual AutoAnalysisSetup.Binding AutoAnalysisBinding { get; set; }
        public virtual object Clone() { throw new NotImplementedException(); }
        public virtual void Preset() { }
        public virtual void Evaluate(IScriptContext context) { }
        public virtual void Import(Agilent.B1500.Transport.PrimitiveTestSetup package) { }
        public virtual void Export(out Agilent.B1500.Transport.PrimitiveTestSetup package) { package = null; }
        public virtual ResourceLabelTable CreateResourceLabels() { throw new NotImplementedException(); }
        protected virtual void OnSave() { }
        protected virtual void AssignChannels() { }
        protected virtual TestDataStream CreateTestDataStream() { throw new NotImplementedException(); }
        protected virtual void AddChannelDataToInternalContext(TestDataChunk chunk, DatumDescriptorSet mask) { }
        public virtual void GetSetupInfo(ref SetupInfo info) { }
        protected virtual void PostCollectDataReference(DatumDescriptorSet data) { }
    }
}
