/* 支付厂商原生库 360Lysdk64.dll 的替身：只生成本地票据和付款链接，从不回调、从不报告已支付。
   构建：x86_64-w64-mingw32-gcc -shared -o <out>/SDK360/360Lysdk64.dll stubs/sdk360/sdk360.c */
#include <windows.h>
#include <stdio.h>
#include <time.h>

#pragma pack(push, 1)
typedef struct { UINT32 dwSize; wchar_t wszAppId[40]; UINT64 u64Qid; } EnvInfo;
typedef struct {
    UINT32 dwSize; wchar_t wszOrderId[40]; UINT32 dwAmount; INT64 tOrderCreateTime;
    wchar_t wszUserId[40]; wchar_t wszProductId[40]; wchar_t wszProductDescription[400]; wchar_t wszAttach[128];
    UINT32 dwDeductionType; UINT32 dwDeductionAmount; UINT32 dwDeductionPeriod; INT64 tFirstDeductionTime;
    wchar_t wszContractNotify[1024];
} OderRequest;
typedef struct {
    UINT32 dwSize; UINT32 dwTicket; UINT32 nErrno; wchar_t wszMsg[128]; wchar_t wszQrCode[2048];
    UINT32 dwAmount; INT64 tExpireTime; UINT32 dwLive;
} OderResponse;
#pragma pack(pop)

typedef void (__stdcall *PayCallback)(UINT32 dwTicket, int iOderStatus, int iPayChanel);

#define SLOTS 256
#define LIVE_SECONDS 900
static volatile LONG g_inited;
static volatile LONG g_lastTicket;
static volatile LONG g_tickets[SLOTS]; /* 最近发出且未取消的票据 */

__declspec(dllexport) int __stdcall SDK360_Init(EnvInfo *pEnvInfo)
{
    if (pEnvInfo == NULL) return 1;
    InterlockedExchange(&g_inited, 1);
    return 0;
}

__declspec(dllexport) int __stdcall SDK360_UnInit(void)
{
    InterlockedExchange(&g_inited, 0);
    return 0;
}

__declspec(dllexport) UINT32 __stdcall SDK360_Pay(OderRequest *req, OderResponse *resp, PayCallback cb)
{
    (void)cb; /* 替身不会完成支付，所以从不回调 */
    if (resp == NULL) return 0;
    ZeroMemory(resp, sizeof(*resp));
    resp->dwSize = sizeof(*resp);
    if (!g_inited || req == NULL || req->wszOrderId[0] == 0) {
        resp->nErrno = g_inited ? 2 : 1;
        _snwprintf(resp->wszMsg, 127, L"%ls", g_inited ? L"invalid order" : L"not initialised");
        return 0;
    }
    LONG ticket = InterlockedIncrement(&g_lastTicket);
    InterlockedExchange(&g_tickets[ticket % SLOTS], ticket);
    resp->dwTicket = (UINT32)ticket;
    _snwprintf(resp->wszMsg, 127, L"ok");
    _snwprintf(resp->wszQrCode, 2047, L"https://pay.example/qr?order=%.40ls&amount=%u&ticket=%ld",
               req->wszOrderId, req->dwAmount, ticket);
    resp->dwAmount = req->dwAmount;
    resp->tExpireTime = (INT64)time(NULL) + LIVE_SECONDS;
    resp->dwLive = LIVE_SECONDS;
    return (UINT32)ticket;
}

__declspec(dllexport) int __stdcall SDK360_CancelPay(UINT32 dwTicket)
{
    if (dwTicket == 0) return 1;
    LONG t = (LONG)dwTicket;
    return InterlockedCompareExchange(&g_tickets[t % SLOTS], 0, t) == t ? 0 : 1;
}
