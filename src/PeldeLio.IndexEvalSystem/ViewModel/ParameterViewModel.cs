/*
 * Wraps one ParameterDTO and starts with an empty one until CtrlParameter.Init replaces it.
 */
using PeldeLio.IndexEvalSystem.Model;

namespace PeldeLio.IndexEvalSystem.ViewModel
{
    public class ParameterViewModel : BaseViewModel
    {
        public ParameterDTO DTO;

        public ParameterViewModel()
        {
            DTO = new ParameterDTO();
        }
    }
}
