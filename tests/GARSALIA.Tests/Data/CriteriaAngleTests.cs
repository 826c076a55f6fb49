using GARSALIA.Data.Metrology;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// Angle criteria are brought into their range (degrees) before they are reported, as the cone, plane,
    /// ellipse and other behaviours do with their theta criteria.
    /// </summary>
    public class CriteriaAngleTests
    {
        [Theory]
        [InlineData(false, 350, -190, 540, -10, 170, -180)]
        [InlineData(true, -10, 370, 720, 350, 10, 0)]
        public void ConeThetaCriterionIsUnwrappedIntoItsRange(bool angleRepresentation360, double nominal, double actual, double delta,
            double expectedNominal, double expectedActual, double expectedDelta)
        {
            var theta = new CriteriaAngle(Criteria.VertexTheta) { Nominal = nominal, Actual = actual, Delta = delta };

            theta.UnwrapAngles(angleRepresentation360);

            Assert.Equal(expectedNominal, theta.Nominal.Value, 9);
            Assert.Equal(expectedActual, theta.Actual.Value, 9);
            Assert.Equal(expectedDelta, theta.Delta.Value, 9);
        }

        [Fact]
        public void CriteriaIdsStayEqualAndHashAlikeWhenReorderedOrDuplicated()
        {
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            var id = new CriteriaId(Criteria.Radius, a, b);
            Assert.Equal(id.GetHashCode(), new CriteriaId(Criteria.Radius, b, a).GetHashCode());

            // A duplicated pattern radius id still finds its nominal override.
            var radius = new CircularPatternPointsCriteriaId("P1", new[] { a, b });
            var overrides = new Dictionary<CriteriaId, double> { [radius] = 5 };
            Assert.True(overrides.ContainsKey(radius.UpdateRelatesToForDuplication(new())));
        }
    }
}
