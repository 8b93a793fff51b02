/*
 * Builds the transaction log page and fetches transactions that match a filter DTO.
 */
using COPOSWeb.Repository.ViewModel.TransactionLog;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.Interface;

public interface ITransactionLogService
{
    public TransactionLogViewModel GetTransactionLogViewModel(Guid userLoginGuid);
    public List<TransactionDTO> GetTransactions(GetTransactionsDTO getTransactions, Guid userLoginGuid);
}
