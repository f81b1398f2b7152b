/*
 * スタブ: 予測計算ネイティブライブラリ eqFunction の代わり。
 * Form1 の calcForecast / calcForecast_x64 が呼ぶ。入力から震央距離・震源距離・断層最短距離を求め、
 * 基盤（S波速度 600m/s）の最大速度、地盤増幅率を掛けた最大速度から計測震度と P波・S波の到達秒数を計算する。
 * 戻り値: 0 正常 / 1 震源データが計算範囲外 / 2 震央距離異常 / 3 断層最短距離異常 / 4 最大速度異常
 */
#include <math.h>

#define EARTH_R 6371.0
#define DEG2RAD (M_PI / 180.0)

int calcForecast(double eLat, double eLon, int eDep, double eMag, double cLat, double cLon, double cAmp,
                 double *seis, double *ptime, double *stime)
{
    double dLat, dLon, a, epi, hypo, mw, len, x, logPgv600, pgv;

    if (eDep < 0 || eDep > 150 || !(eMag > 0)) {
        return 1;
    }

    /* 震央距離（球面） */
    dLat = (cLat - eLat) * DEG2RAD;
    dLon = (cLon - eLon) * DEG2RAD;
    a = sin(dLat / 2) * sin(dLat / 2) + cos(eLat * DEG2RAD) * cos(cLat * DEG2RAD) * sin(dLon / 2) * sin(dLon / 2);
    epi = 2 * EARTH_R * atan2(sqrt(a), sqrt(1 - a));
    if (!isfinite(epi)) {
        return 2;
    }

    /* 震源距離、モーメントマグニチュード、断層長、断層最短距離 */
    hypo = sqrt(epi * epi + (double)eDep * eDep);
    mw = eMag - 0.171;
    len = pow(10, 0.5 * mw - 1.85);
    x = fmax(hypo - len / 2, 3.0);
    if (!isfinite(x)) {
        return 3;
    }

    /* 基盤（S波速度 600m/s）の最大速度と地表の最大速度 */
    logPgv600 = 0.58 * mw + 0.0038 * eDep - 1.29 - log10(x + 0.0028 * pow(10, 0.5 * mw)) - 0.002 * x;
    pgv = pow(10, logPgv600) * cAmp;
    if (!(pgv > 0) || !isfinite(pgv)) {
        return 4;
    }

    *seis = 2.68 + 1.72 * log10(pgv);
    *ptime = hypo / 7.0;
    *stime = hypo / 4.0;
    return 0;
}

int calcForecast_x64(double eLat, double eLon, int eDep, double eMag, double cLat, double cLon, double cAmp,
                     double *seis, double *ptime, double *stime)
{
    return calcForecast(eLat, eLon, eDep, eMag, cLat, cLon, cAmp, seis, ptime, stime);
}
