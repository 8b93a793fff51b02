/*
 * A contract for feedback: build the form view model, send feedback with a bool result, and load
 * the questions and comments log.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel.FeedBack;
namespace COPOSWeb.Repository.Interface
{
    public interface IFeedBack
    {
        FeedBackViewModel GetFeedbackViewModel(User user, int workTypeId);
        bool SendFeedBack(FeedBackDTO feedBack, User user, int workTypeId);
        QuestionsCommentsLogViewModel GetQuestionsCommentsLogViewModel(GetQuestionsCommentsLogDTO getQuestionsCommentsLog, User user);
    }
}
