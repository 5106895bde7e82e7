/*
 * Plain data holder for one equipment entry: image, button text, cost, an InUse number, and three
 * bindable commands sharing one command parameter.
 */
namespace GALBERIX.Core
{
    using System.Windows.Input;

    public class EquipmentItem
    {
        public string Image { get; set; }

        public string ButtonText { get; set; }

        public int Cost { get; set; }

        public ICommand HomeCommand { get; set; }

        public ICommand AwayCommand { get; set; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        public int InUse { get; set; }
    }
}
