/*
 * Declares showing help for a given section asynchronously.
 */
using System.Threading.Tasks;
namespace GALBERIX.Core
{
	public interface IHelpshiftService
	{
		Task ShowHelp(HelpSection helpSection);
	}
}
