-- sj1.mdb (semester 1) and sj2.mdb (semester 2). One table per subject, named by its first character:
-- sgno order, aweekt week, sdan unit name ("0" for the end-of-semester review), scs lesson number,
-- stjun printed before (bigop 1) or after (bigop 2) the unit name.
CREATE TABLE 국 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
CREATE TABLE 수 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
CREATE TABLE 바 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
CREATE TABLE 슬 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
CREATE TABLE 즐 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
CREATE TABLE 창 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
CREATE TABLE 사 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
CREATE TABLE 도 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
CREATE TABLE 과 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
CREATE TABLE 체 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
CREATE TABLE 영 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
CREATE TABLE 음 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
CREATE TABLE 미 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
CREATE TABLE 실 (sgno INTEGER, aweekt INTEGER, sdan TEXT, scs TEXT, stjun TEXT);
-- 행: activities; subj is a subject's first character, or 자 동 봉 진 안 for creative activities.
CREATE TABLE 행 (sno INTEGER PRIMARY KEY, sgno INTEGER, aweekt INTEGER, subj TEXT, sub TEXT);
