using System;
using System.Linq;
using GraphCtrl;
using TlOslFtn;
using Xunit;

namespace Tests
{
    public class GraphTests
    {
        // A TL curve plotted as TLGlowDialog does: the time and temperature axes span the data.
        [Fact]
        public void GlowDataPlotSpansItsData()
        {
            double[] temp = Enumerable.Range(0, 50).Select(i => 320.0 + 4 * i).ToArray();
            double[] glow = temp.Select(t => 1000 * Math.Exp(-Math.Pow((t - 420) / 30, 2))).ToArray();
            GlowData gd = new GlowData(new Exposure(), temp, glow, new TempProtocol());
            Graph2D g = new Graph2D();
            g.Size = new System.Drawing.Size(400, 300);
            gd.setGraph(g, true);
            Axis time = g.getAxisList().Cast<Axis>().First(a => a.getAxisPos() == 5);
            Axis tempAxis = g.getAxisList().Cast<Axis>().First(a => a.getAxisPos() == 3);
            Assert.True(time.getDouble(0) <= gd.mTimeArray.Min() && time.getDouble(399) >= gd.mTimeArray.Max());
            Assert.True(tempAxis.getDouble(299) <= temp.Min() && tempAxis.getDouble(0) >= temp.Max());
        }
    }
}
