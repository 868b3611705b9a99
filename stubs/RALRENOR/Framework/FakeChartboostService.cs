// Stand-in for the Chartboost ad service where no ads may run: PugAdManager shows no ad while it is the service.
namespace RALRENOR.Framework
{
	public class FakeChartboostService : BaseChartboostService
	{
	}
}
