/*
 * SMInterface 替身（stand-in），不是厂家的 SMInterface.dll。
 * 只导出 Window11、Window12 调用的函数，签名同它们的 DllImport（Cdecl）。
 * 串口后面的模块是设备，这里不模拟：控制类函数直接返回 0（成功）。
 * 库自己对文件和表的处理是真的：校准文件、线损表、ATT 校准表（读、写、查、改）。
 */
#include <stdio.h>
#include <stdlib.h>

#ifdef _WIN32
#define SMAPI __declspec(dllexport)
#else
#define SMAPI __attribute__((visibility("default")))
#endif

/* ---------- 模块控制：设备，直接成功 ---------- */

SMAPI signed char SourceCtr_N(char *COM, unsigned char SWData, unsigned char Num) { return 0; }
SMAPI signed char SetFreq_Power_N(char *COM, unsigned long long Freq, int Power, float ATT1, float ATT2, float ATT3, unsigned char Num) { return 0; }
SMAPI signed char SetRXFreq_Power_N(char *COM, unsigned long long FREQ, int Power, float ATT, unsigned char Num) { return 0; }
SMAPI signed char SETRXSPAN(char *COM, unsigned char Span) { return 0; }
SMAPI signed char SETRXSPAN_N(char *COM, unsigned char Span, unsigned char Num) { return 0; }
SMAPI signed char CloseCOM(char *COM) { return 0; }
SMAPI signed char SetFreq_Power_M(char *COM, unsigned long long Freq, int Power, float ATT, unsigned char Num) { return 0; }
SMAPI signed char SetFREQAndPower(char *COM, unsigned long long Freq, float Power, unsigned char Num) { return 0; }

/* ---------- 开关校准文件 ---------- */

SMAPI signed char CalibrationTCB_Init(char *path)
{
    FILE *f = fopen(path, "rb");
    if (f == NULL) return -1;
    fclose(f);
    return 0;
}

/* ---------- 线损表：frequency_Hz,loss_dB ---------- */

typedef struct { double freq; float loss; } LossRow;
static LossRow *losstable = NULL;
static int lossnum = 0;

static int losscmp(const void *a, const void *b)
{
    double fa = ((const LossRow *)a)->freq, fb = ((const LossRow *)b)->freq;
    return (fa > fb) - (fa < fb);
}

SMAPI signed char LoadLossTable(char *Path)
{
    FILE *f = fopen(Path, "r");
    char line[256];
    LossRow row;
    if (f == NULL) return -1;
    free(losstable);
    losstable = NULL;
    lossnum = 0;
    while (fgets(line, sizeof line, f) != NULL)
    {
        if (sscanf(line, "%lf,%f", &row.freq, &row.loss) != 2) continue;
        losstable = realloc(losstable, (lossnum + 1) * sizeof(LossRow));
        losstable[lossnum++] = row;
    }
    fclose(f);
    qsort(losstable, lossnum, sizeof(LossRow), losscmp);
    return 0;
}

/* 两个最近点之间线性插值，表外取端点值；无表返回 -1 */
SMAPI float GetLossVal(unsigned long long Freq)
{
    double x = (double)Freq;
    int i;
    if (lossnum == 0) return -1;
    if (x <= losstable[0].freq) return losstable[0].loss;
    for (i = 1; i < lossnum; i++)
    {
        if (x <= losstable[i].freq)
        {
            LossRow a = losstable[i - 1], b = losstable[i];
            return (float)(a.loss + (b.loss - a.loss) * (x - a.freq) / (b.freq - a.freq));
        }
    }
    return losstable[lossnum - 1].loss;
}

/* ---------- ATT 校准表，每个模块一张：MinFreq,MaxFreq,MinPower,MaxPower,ATT ---------- */

typedef struct { unsigned long long minfreq, maxfreq; float minpower, maxpower, att; } ATTRow;
typedef struct { ATTRow *rows; int num; unsigned long long bandmin, bandmax; } ATTTable;
static ATTTable atttable[256];

static void addrow(ATTTable *t, ATTRow row)
{
    t->rows = realloc(t->rows, (t->num + 1) * sizeof(ATTRow));
    t->rows[t->num++] = row;
}

static ATTRow *findrow(unsigned long long Freq, float Power, unsigned char Num)
{
    ATTTable *t = &atttable[Num];
    int i;
    for (i = 0; i < t->num; i++)
    {
        ATTRow *r = &t->rows[i];
        if (Freq >= r->minfreq && Freq <= r->maxfreq && Power >= r->minpower && Power <= r->maxpower) return r;
    }
    return NULL;
}

SMAPI signed char WriteFreqBegin(unsigned long long MinFreq, unsigned long long MaxFreq, unsigned char Num)
{
    atttable[Num].bandmin = MinFreq;
    atttable[Num].bandmax = MaxFreq;
    return 0;
}

SMAPI signed char WriteATT(float MinPower, float MaxPower, float ATT, unsigned char Num)
{
    ATTRow row = { atttable[Num].bandmin, atttable[Num].bandmax, MinPower, MaxPower, ATT };
    addrow(&atttable[Num], row);
    return 0;
}

SMAPI signed char SaveATTFile(char *Path, unsigned char Num)
{
    FILE *f = fopen(Path, "w");
    int i;
    if (f == NULL) return -1;
    for (i = 0; i < atttable[Num].num; i++)
    {
        ATTRow *r = &atttable[Num].rows[i];
        fprintf(f, "%llu,%llu,%.2f,%.2f,%.2f\n", r->minfreq, r->maxfreq, r->minpower, r->maxpower, r->att);
    }
    fclose(f);
    return 0;
}

SMAPI signed char LoadATTFile(char *Path, unsigned char Num)
{
    FILE *f = fopen(Path, "r");
    char line[256];
    ATTRow row;
    if (f == NULL) return -1;
    free(atttable[Num].rows);
    atttable[Num].rows = NULL;
    atttable[Num].num = 0;
    while (fgets(line, sizeof line, f) != NULL)
    {
        if (sscanf(line, "%llu,%llu,%f,%f,%f", &row.minfreq, &row.maxfreq, &row.minpower, &row.maxpower, &row.att) == 5)
            addrow(&atttable[Num], row);
    }
    fclose(f);
    return 0;
}

SMAPI float GetFREQAndPowerATT(unsigned long long Freq, float Power, unsigned char Num)
{
    ATTRow *r = findrow(Freq, Power, Num);
    return r == NULL ? -1 : r->att;
}

SMAPI signed char ChangeFREQAndPowerATT(unsigned long long Freq, float Power, float ATT, unsigned char Num)
{
    ATTRow *r = findrow(Freq, Power, Num);
    if (r == NULL) return -1;
    r->att = ATT;
    return 0;
}
