/*
 * Provides two form-posted endpoints that pass the caller's login GUID to the transaction log
 * service. One builds the log view model, and the other returns the transactions that match the
 * posted filter DTO.
 */
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class TransactionLogController(ITransactionLogService transactionLogService) : ControllerBase
    {
        private readonly ITransactionLogService _transactionLogService = transactionLogService;

        /// <summary>
        /// Because this is a POST bound with FromForm, the GUID is read from the form body, not
        /// from the query string.
        /// </summary>
        [HttpPost("GetTransactionLogViewModel")]
        public IActionResult GetTransactionLogViewModel([FromForm] Guid userLoginGuid) => Ok(_transactionLogService.GetTransactionLogViewModel(userLoginGuid));

        [HttpPost("GetTransactions")]
        public IActionResult GetTransactions([FromForm] GetTransactionsDTO getTransactions, [FromForm] Guid userLoginGuid) => Ok(_transactionLogService.GetTransactions(getTransactions, userLoginGuid));
    }
}
