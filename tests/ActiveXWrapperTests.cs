using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class ActiveXWrapperTests
    {
        [Fact]
        public void GetPropValueHandlerFlagGoesBackToTheControl()
        {
            var wrapper = new AxTHCalcEx.AxTH_CalcEx();
            string seen = null;
            wrapper.GetPropValue += (sender, e) => { seen = e.propName; e.theFlag = true; };
            THCalcEx.__TH_CalcEx sink = new AxTHCalcEx.AxTH_CalcExEventMulticaster(wrapper);
            bool flag = false;
            // The flag starts false and only the handler can make it true, so the assert shows
            // that a value set in the event args comes back through the ref argument.
            sink.GetPropValue("Weight", ref flag);
            Assert.True(flag);
            Assert.Equal("Weight", seen);
        }

        [Fact]
        public void ControlEventsReachHandlersWithTheWrapperAsSender()
        {
            var wrapper = new AxVeldeLor.AxIRenraLixOnLineEx();
            var got = new List<string>();
            // Assert.Same runs inside the handler, so a wrong sender fails the test as soon as the
            // sink fires.
            wrapper.PassResData += (sender, e) => { Assert.Same(wrapper, sender); got.Add(e.retString + ":" + e.retType); };
            wrapper.GetNeedDataEvent += (sender, e) => { Assert.Same(wrapper, sender); got.Add(e.dataName + ":" + e.prptyType); };
            VeldeLor.__IRenraLixOnLineEx sink = new AxVeldeLor.AxIRenraLixOnLineExEventMulticaster(wrapper);
            sink.PassResData("Code=A1", 2);
            sink.GetNeedData("Material", 5);
            Assert.Equal(new[] { "Code=A1:2", "Material:5" }, got);
        }

        [Fact]
        public void ProviderAdvisesAddedHandlersAndUnadvisesRemovedOnes()
        {
            var control = new ActiveXStandIn.RenraLixControl();
            var provider = new VeldeLor.__IRenraLixOnLineEx_EventProvider(control);
            var got = new List<string>();
            VeldeLor.__IRenraLixOnLineEx_PassResDataEventHandler kept = (s, t) => got.Add("kept " + s + t);
            VeldeLor.__IRenraLixOnLineEx_PassResDataEventHandler twice = (s, t) => got.Add("twice " + s);
            VeldeLor.__IRenraLixOnLineEx_GetNeedDataEventHandler need = (s, t) => got.Add("need " + s + t);
            provider.add_PassResData(kept);
            provider.add_PassResData(twice);
            provider.add_PassResData(twice);
            provider.add_GetNeedData(need);
            // twice was added twice, so one removal leaves one of its sinks: the firings below
            // give kept, twice once, and need.
            provider.remove_PassResData(twice);
            control.FirePassResData("A", 1);
            control.FireGetNeedData("B", 2);
            Assert.Equal(new[] { "kept A1", "twice A", "need B2" }, got);

            provider.remove_PassResData(twice);
            provider.remove_GetNeedData(need);
            got.Clear();
            control.FirePassResData("C", 3);
            control.FireGetNeedData("D", 4);
            Assert.Equal(new[] { "kept C3" }, got);
            // After the second removal of twice and the removal of need, only kept is still
            // advised, hence one sink.
            Assert.Equal(1, control.SinkCount);
        }

        [Fact]
        public void DisposeUnadvisesEveryHandler()
        {
            var control = new ActiveXStandIn.RenraLixControl();
            var provider = new VeldeLor.__IRenraLixOnLineEx_EventProvider(control);
            provider.add_PassResData((s, t) => { });
            provider.add_GetNeedData((s, t) => { });
            provider.Dispose();
            Assert.Equal(0, control.SinkCount);
        }
    }
}
