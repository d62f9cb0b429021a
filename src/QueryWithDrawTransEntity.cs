/*
 * Paged cash-log reply from QueryCashTrans, holding WithDrawRecordEntity records.
 */
using System.Collections.Generic;

public class QueryWithDrawTransEntity
{
    public int pageIndex;

    public int pageSum;

    public int pageSize;

    public int recordSum;

    public List<WithDrawRecordEntity> recordList;
}
